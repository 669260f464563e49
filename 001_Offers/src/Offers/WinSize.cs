/*
 * Win tiers in rising order; SlotController maps win classes onto them by offset.
 */
namespace Offers
{
    public enum WinSize
    {
        BigWin,
        MegaWin,
        UltraWin
    }
}
