using System.Collections.Generic;

namespace BaseGameLogic
{
    /// <summary>
    /// What a spin won: the coins and the cells of the grid, the winning ones marked.
    /// </summary>
    public class GameWinRecord
    {
        public long value;
        public List<GameWinCell> cells;
    }
}
