using System.Collections.Generic;
using GameLogic;

namespace BaseGameLogic
{
    /// <summary>
    /// What a spin won: the coins, the cells of the grid, the winning ones marked, and the win's
    /// class (none below a big win).
    /// </summary>
    public class GameWinRecord
    {
        public long value;
        public List<GameWinCell> cells;
        public GameClassWin? classWin;
    }
}
