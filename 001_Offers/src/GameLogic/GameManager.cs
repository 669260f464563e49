using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BaseGameLogic;
using Newtonsoft.Json;

namespace GameLogic
{
    /// <summary>
    /// Coins, bets, experience, levels, gift coins and spins of the player, over the config "exp" and the
    /// profile of IIOService.
    /// </summary>
    public class GameManager
    {
        private class LevelConfig
        {
            public long exp;
            /// <summary>
            /// Index into bets of the highest bet this level allows.
            /// </summary>
            public int maxBet;
            public long coins;
            /// <summary>
            /// Exp per winning cell at bet level 0; spin multiplies it by betLevel + 1.
            /// </summary>
            public long crystal;
        }

        private class Config
        {
            public long startCoins;
            /// <summary>
            /// Seconds between gifts, counted from the last gift taken.
            /// </summary>
            public int giftInterval;
            public long giftCoins;
            public long[] bets;
            public LevelConfig[] levels;
            // Per symbol the bet multiplier of 3, 4 and 5 equal symbols from the left of a row.
            public long[][] paytable;
            // The bet multiples from which a win is big, extra big and ultra big.
            public long[] bigWins;
        }

        private class Profile
        {
            public long coins;
            public long exp;
            public int betLevel;
            public int turn;
            /// <summary>
            /// Unix seconds of the last gift taken; 0 in a new profile makes the first gift ready
            /// at once.
            /// </summary>
            public long giftTime;
        }

        public const int Rows = 3;
        /// <summary>
        /// Counts run from 3 to Columns, so each paytable entry needs Columns - 2 multipliers.
        /// </summary>
        public const int Columns = 5;
        private const string ProfileName = "profile";

        private readonly Config config;
        private readonly IIOService io;
        private readonly Profile profile;
        private readonly Random random = new Random();
        /// <summary>
        /// The last spin's win; 0 before any spin.
        /// </summary>
        private long currentWin;
        private long spinLineExp;
        private int level;
        private bool moveToNextLevel;

        // What spins changed and GameFeeAsync has not yet started to show.
        internal long coinsLoss;
        internal long coinsWin;
        internal long expDiamond;
        internal long expSpin;

        public GameExp exp;

        public GameManager(IIOService io)
        {
            this.io = io;
            config = Read<Config>(io.GetConfigByName("exp"));
            MemoryStream stream = io.GetProfile(ProfileName);
            // With no saved profile the player starts with the config's coins; the other fields
            // are 0.
            profile = stream != null ? Read<Profile>(stream) : new Profile { coins = config.startCoins };
            var spans = new long[config.levels.Length];
            for (int i = 0; i < spans.Length; i++)
            {
                spans[i] = config.levels[i].exp;
            }
            exp = new GameExp(this, spans);
            exp.value = profile.exp;
            // The level is never saved; it is derived from exp.
            level = exp.getLevelOfExp(exp.value);
        }

        private static T Read<T>(MemoryStream stream)
        {
            return JsonConvert.DeserializeObject<T>(new StreamReader(stream).ReadToEnd());
        }

        private LevelConfig getLevelConfig(int level)
        {
            // Levels past the table reuse its last entry.
            return config.levels[Math.Min(level, config.levels.Length - 1)];
        }

        private static long now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public long get_MaxBetlevelOfLevel()
        {
            return config.bets[getLevelConfig(level).maxBet];
        }

        public long getBetLevel()
        {
            return profile.betLevel;
        }

        public long getCurrentCrystalPriceExp()
        {
            // Exp per winning cell: crystal 2 at bet level 1 gives 4.
            return getLevelConfig(level).crystal * (profile.betLevel + 1);
        }

        public bool is_allow_NextBetLevel()
        {
            return profile.betLevel < getLevelConfig(level).maxBet;
        }

        public bool is_allow_PrevBetLevel()
        {
            return profile.betLevel > 0;
        }

        public long getBetValue()
        {
            // bets must cover every maxBet in the levels, because betLevel indexes it.
            return config.bets[profile.betLevel];
        }

        /// <summary>
        /// Returns the level before the change; at the top the level stays.
        /// </summary>
        public long setNextBetLevel()
        {
            long prev = profile.betLevel;
            if (is_allow_NextBetLevel())
            {
                profile.betLevel++;
            }
            return prev;
        }

        public long setPrevBetLevel()
        {
            long prev = profile.betLevel;
            if (is_allow_PrevBetLevel())
            {
                profile.betLevel--;
            }
            return prev;
        }

        public double getCurrentBetLevel2MaxBetLevel()
        {
            // Gives 1 at the max: bet level 2 with max 4 gives 3 / 5 = 0.6.
            return (profile.betLevel + 1.0) / (getLevelConfig(level).maxBet + 1);
        }

        public long getCoins()
        {
            return profile.coins;
        }

        public long getCurrentWin()
        {
            return currentWin;
        }

        public int getGiftTimeSec()
        {
            // Seconds to the next gift, never negative: a gift taken at 1000 with interval 600
            // gives 300 at 1300.
            return (int)Math.Max(0, profile.giftTime + config.giftInterval - now());
        }

        public string getGiftTimeStr()
        {
            return FormatUtility.FormatToTime(getGiftTimeSec(), FormatUtility.TimeFormat.HMS);
        }

        public bool isGiftCoins()
        {
            return getGiftTimeSec() == 0;
        }

        public long takeGiftCoins()
        {
            // Not yet due: no coins, and the timer is kept.
            if (!isGiftCoins())
            {
                return 0;
            }
            // The timer restarts from now, not from when the gift came due.
            profile.giftTime = now();
            profile.coins += config.giftCoins;
            return config.giftCoins;
        }

        public void buyCoins(long coins)
        {
            profile.coins += coins;
        }

        public void addCoins(long coins)
        {
            profile.coins += coins;
        }

        public int getCurrentLevel()
        {
            return level;
        }

        public long getExp()
        {
            return exp.value;
        }

        public int getTurn()
        {
            return profile.turn;
        }

        public bool is_move_to_next_level()
        {
            // True after a spin that crossed a level, until the next spin is played.
            return moveToNextLevel;
        }

        /// <summary>
        /// The bonuses of the level reached: its coins, a higher max bet, a dearer crystal.
        /// </summary>
        public List<GameBonusRecord> getBonus()
        {
            var bonus = new List<GameBonusRecord>();
            LevelConfig current = getLevelConfig(level);
            // At level 0 this is level 0 itself, so level 0 gives only its coins.
            LevelConfig last = getLevelConfig(Math.Max(level - 1, 0));
            if (current.coins > 0)
            {
                bonus.Add(new GameBonusRecord { type = GameClassBonus.cbCoins, value = current.coins });
            }
            if (current.maxBet > last.maxBet)
            {
                bonus.Add(new GameBonusRecord { type = GameClassBonus.cbBigBetlevel, value = config.bets[current.maxBet], lastValue = config.bets[last.maxBet] });
            }
            if (current.crystal > last.crystal)
            {
                bonus.Add(new GameBonusRecord { type = GameClassBonus.cbExp, value = current.crystal, lastValue = last.crystal });
            }
            return bonus;
        }

        /// <summary>
        /// Each level reached pays its coins bonus.
        /// </summary>
        internal void updateLevel()
        {
            int newLevel = exp.getLevelOfExp(exp.value);
            // Never goes down: less exp leaves the level as it is.
            while (level < newLevel)
            {
                level++;
                moveToNextLevel = true;
                // Each level crossed pays its own coins: from 2 to 4, levels 3 and 4 both pay.
                profile.coins += getLevelConfig(level).coins;
            }
        }

        /// <summary>
        /// The experience of the last spin's line (its bet level), as the level bar shows it.
        /// </summary>
        public GameWinRecord getExpForSpinLine()
        {
            return new GameWinRecord { value = spinLineExp };
        }

        /// <summary>
        /// Pays the bet, fills the grid at random, pays the paytable's wins of its rows, gives the
        /// win its class and adds the experience of the spin and of the winning cells. A bet the
        /// coins can't pay is refused: null, and nothing changes.
        /// </summary>
        public GameWinRecord spin()
        {
            long bet = getBetValue();
            if (profile.coins < bet)
            {
                return null;
            }
            // Cleared only by a spin that is played; a refused one keeps it.
            moveToNextLevel = false;
            profile.coins -= bet;
            // Pending for GameFeeAsync; amounts add up until it takes them.
            coinsLoss += bet;
            profile.turn++;

            var record = new GameWinRecord { cells = new List<GameWinCell>() };
            var symbols = new int[Rows, Columns];
            for (int row = 0; row < Rows; row++)
            {
                for (int col = 0; col < Columns; col++)
                {
                    // Each cell gets a uniform symbol index into paytable, which needs one entry
                    // per symbol.
                    symbols[row, col] = random.Next(config.paytable.Length);
                    // Row-major order, so a cell's index is row * Columns + col.
                    record.cells.Add(new GameWinCell { row = row, col = col });
                }
            }
            int winCells = 0;
            for (int row = 0; row < Rows; row++)
            {
                int count = 1;
                // Counts equal symbols from the left up to the first difference: A A B A A counts
                // 2.
                while (count < Columns && symbols[row, count] == symbols[row, 0])
                {
                    count++;
                }
                if (count >= 3)
                {
                    // Counts 3, 4 and 5 take entries 0, 1 and 2: a multiplier of 10 at four of a
                    // kind with bet 50 pays 500.
                    record.value += config.paytable[symbols[row, 0]][count - 3] * bet;
                    for (int col = 0; col < count; col++)
                    {
                        record.cells[row * Columns + col].win = true;
                    }
                    winCells += count;
                    if (count == Columns)
                    {
                        // Five of a kind is never replaced by the big-win tiers below.
                        record.classWin = GameClassWin.cw5OfKind;
                    }
                }
            }
            // Thresholds must rise, and the highest one reached wins: with {10, 25, 50} and bet
            // 100, a win of 3000 is cwExtraBig.
            for (int i = 0; i < config.bigWins.Length && record.classWin != GameClassWin.cw5OfKind; i++)
            {
                if (record.value >= config.bigWins[i] * bet)
                {
                    // cwBig, cwExtraBig and cwUltraBig follow each other.
                    record.classWin = GameClassWin.cwBig + i;
                }
            }
            currentWin = record.value;
            // The win goes straight into coins; only the shown value lags through GameFeeAsync.
            profile.coins += currentWin;
            coinsWin += currentWin;

            // The bet level plus one, so bet level 0 still gives 1.
            spinLineExp = profile.betLevel + 1;
            // With 4 winning cells and a crystal price of 6, this gives 24 exp.
            long diamondExp = winCells * getCurrentCrystalPriceExp();
            expSpin += spinLineExp;
            expDiamond += diamondExp;
            // A single addExp, so level coins are paid after both exp parts count.
            exp.addExp(spinLineExp + diamondExp);
            // Saved on every spin.
            save();
            return record;
        }

        public void save()
        {
            // The exp lives in GameExp, so it is copied into the profile before writing.
            profile.exp = exp.value;
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(profile)));
            io.SaveProfile(stream, ProfileName);
        }
    }
}
