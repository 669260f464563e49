/*
 * One grid cell of a spin and whether it is part of a win.
 */
namespace BaseGameLogic
{
    public class GameWinCell
    {
        public bool win;
        public int row;
        public int col;
    }
}
