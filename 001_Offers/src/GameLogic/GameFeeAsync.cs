/*
 * Keeps the coin and exp totals the player sees apart from the manager's totals. The manager
 * collects loss, win and exp deltas in its public fields. Each startX moves one of those deltas
 * into the pending table under a new id and zeroes the field, and stop adds it to the shown
 * totals, so a change appears only when its caller stops it. Calling reset drops every pending
 * change and copies the manager's totals.
 */
using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// What the player sees lags the manager: each start* registers a pending change and returns its id
    /// (0 when there is nothing), stop(id) applies it, reset() syncs with the manager.
    /// </summary>
    public class GameFeeAsync
    {
        private readonly GameManager manager;
        private readonly Dictionary<int, long[]> operations = new Dictionary<int, long[]>();
        private long coins;
        private long exp;
        private int lastId;

        public GameFeeAsync(GameManager manager)
        {
            this.manager = manager;
            reset();
        }

        private int start(long coins, long exp)
        {
            if (coins == 0 && exp == 0)
            {
                return 0;
            }
            // lastId is never reset, not even by reset, so ids keep rising from 1 and 0 stays free
            // to mean nothing pending.
            operations[++lastId] = new[] { coins, exp };
            return lastId;
        }

        public long getCoins()
        {
            return coins;
        }

        public long getExp()
        {
            return exp;
        }

        public int getLevel()
        {
            return manager.exp.getLevelOfExp(exp);
        }

        public double getPartLevel()
        {
            int level = getLevel();
            // Example with spans {100, 200} and exp 150: the level is 1, its edge is 100 and its
            // span is 200, so the result is (150-100)/200 = 0.25.
            return (double)(exp - manager.exp.getEdgeExpOfLevel(level)) / manager.exp.getExpOfLevel(level);
        }

        public void stop(int operationId)
        {
            long[] operation;
            // An unknown or already applied id, 0 included, changes nothing, so stopping the same
            // id twice adds nothing more.
            if (operations.TryGetValue(operationId, out operation))
            {
                operations.Remove(operationId);
                coins += operation[0];
                exp += operation[1];
            }
        }

        public int startCoins(long coins)
        {
            return start(coins, 0);
        }

        public int startCoinsLoss()
        {
            // The loss is negated, so a positive coinsLoss lowers the shown coins once it is
            // stopped.
            int id = start(-manager.coinsLoss, 0);
            manager.coinsLoss = 0;
            return id;
        }

        public int startCoinsWin()
        {
            int id = start(manager.coinsWin, 0);
            manager.coinsWin = 0;
            return id;
        }

        public int startExpDiamond()
        {
            int id = start(0, manager.expDiamond);
            manager.expDiamond = 0;
            return id;
        }

        public int startExpSpin()
        {
            int id = start(0, manager.expSpin);
            manager.expSpin = 0;
            return id;
        }

        public void reset()
        {
            operations.Clear();
            coins = manager.getCoins();
            exp = manager.getExp();
            manager.coinsLoss = 0;
            manager.coinsWin = 0;
            manager.expDiamond = 0;
            manager.expSpin = 0;
        }
    }
}
