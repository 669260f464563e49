/*
 * Exposes a GameManager's bet-level calls as properties and two step methods. Each step asks the
 * manager to move the level and then raises LevelChanged, so listeners can read the new state
 * through the same properties.
 */
using GameLogic;
using System;

public class Bet
{
    private readonly GameManager manager;

    /// <summary>
    /// Raised with no arguments after every SetNextLevel or SetPrevLevel call; this class does not
    /// check the IsAllow flags before stepping.
    /// </summary>
    public event Action LevelChanged;

    public long MaxBet
    {
        get
        {
            return manager.get_MaxBetlevelOfLevel();
        }
    }

    public long BetLevel
    {
        get
        {
            return manager.getBetLevel();
        }
    }

    public long CrystalPrice
    {
        get
        {
            return manager.getCurrentCrystalPriceExp();
        }
    }

    public bool IsAllowNextBetLevel
    {
        get
        {
            return manager.is_allow_NextBetLevel();
        }
    }

    public bool IsAllowPrevBetLevel
    {
        get
        {
            return manager.is_allow_PrevBetLevel();
        }
    }

    public long Value
    {
        get
        {
            return manager.getBetValue();
        }
    }

    public Bet(GameManager manager)
    {
        this.manager = manager;
    }

    public long SetNextLevel()
    {
        // The manager's return value is passed through to the caller unchanged.
        long prevValue = manager.setNextBetLevel();
        OnLevelChanged();
        return prevValue;
    }

    public long SetPrevLevel()
    {
        long prevValue = manager.setPrevBetLevel();
        OnLevelChanged();
        return prevValue;
    }

    void OnLevelChanged()
    {
        // Copying the delegate to a local before the null test keeps an unsubscribe on another
        // thread from nulling it between the check and the call.
        Action action = LevelChanged;
        if (action != null)
            action();
    }
}
