/*
 * Exposes level and experience state, reading some values from GameManager and some from
 * GameFeeAsync. Experience gains go through fee operations: a Start method returns an id, and
 * FinishOperation stops it and logs an error if fee's experience exceeds the manager's.
 * CurrentLevel is one-based on top of the manager's level. AddLevel writes experience straight
 * into the manager, then resets fee and saves.
 */
using GameLogic;
using System.Collections.Generic;

public class Diamonds
{
    private readonly GameFeeAsync fee;
    private readonly GameManager manager;

    public int CurrentLevel
    {
        get
        {
            // The +1 makes the level one-based, so a manager level of 0 reads as 1.
            return manager.getCurrentLevel() + 1;
        }
    }

    public bool IsMoveToNextLevel
    {
        get
        {
            return manager.is_move_to_next_level();
        }
    }

    public double LevelProgress
    {
        get
        {
            return fee.getPartLevel();
        }
    }

    public long MaxBet
    {
        get
        {
            return manager.get_MaxBetlevelOfLevel();
        }
    }

    public List<GameBonusRecord> NextLevelBonus
    {
        get
        {
            return manager.getBonus();
        }
    }

    public long NextLevelValue
    {
        get
        {
            var exp = manager.exp;
            int level = fee.getLevel();
            // The value is the sum of getEdgeExpOfLevel and getExpOfLevel for the level reported
            // by fee, not by the manager.
            return exp.getEdgeExpOfLevel(level) + exp.getExpOfLevel(level);
        }
    }

    public void AddLevel(int level)
    {
        for (int i = 0; i < level; ++i)
        {
            // Each pass adds the gap between the manager's experience and getEdgeExpOfLevel of the
            // next level, both recomputed after the previous pass. A count of 0 or less runs no
            // passes but still resets and saves.
            manager.exp.addExp(manager.exp.getEdgeExpOfLevel(manager.getCurrentLevel() + 1) - manager.getExp());
        }

        fee.reset();
        manager.save();
    }

    public float RateForDiamond
    {
        get
        {
            // RateForDiamond and RateForSpin both return this same manager ratio, cast to float.
            return (float)manager.getCurrentBetLevel2MaxBetLevel();
        }
    }

    public float RateForSpin
    {
        get
        {
            return (float)manager.getCurrentBetLevel2MaxBetLevel();
        }
    }

    public long Value
    {
        get
        {
            return fee.getExp();
        }
    }

    public Diamonds(GameManager gameManager, GameFeeAsync fee)
    {
        manager = gameManager;
        this.fee = fee;
    }

    public void FinishOperation(int id)
    {
        fee.stop(id);
        // Only fee being ahead of the manager is logged; fee behind the manager passes silently.
        if (fee.getExp() > manager.getExp())
        {
            Logger.LogErrorFormat("Problem manager/fee exp {0}:{1}", "GameLogic", manager.getExp(), fee.getExp());
        }
    }

    public int StartExpFromCards()
    {
        return fee.startExpDiamond();
    }

    public int StartExpFromSpin()
    {
        return fee.startExpSpin();
    }

    public void TakeBonus()
    {
        // Only coin-type bonuses are applied, each as its own fee start and stop pair; other bonus
        // types are ignored here.
        foreach (var rec in NextLevelBonus)
        {
            if (rec.type == GameClassBonus.cbCoins)
            {
                fee.stop(fee.startCoins(rec.value));
            }
        }
    }
}
