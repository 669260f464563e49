using HybridLobby;

namespace Slots.GameFlow
{
    /// <summary>
    /// A game of the lobby, unlocked at Level.
    /// </summary>
    public class Game
    {
        public string Name { get; set; }
        public int Level { get; set; }
        public PortalType PortalType { get; set; }
        public string ImageAsetBundle { get; set; }
        public SplashData Splash { get; set; }
        // Free coins for unlocking it, in max bets.
        public long Reward { get; set; }

        public long GetReward(long maxBet)
        {
            return Reward * maxBet;
        }
    }
}
