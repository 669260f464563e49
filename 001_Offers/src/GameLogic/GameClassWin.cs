/*
 * Classes of a notable win, from big wins to free spins.
 */
namespace GameLogic
{
    public enum GameClassWin
    {
        cwBig,
        cwExtraBig,
        cwUltraBig,
        cw5OfKind,
        cwFreeSpin,
        cwAdvertise
    }
}
