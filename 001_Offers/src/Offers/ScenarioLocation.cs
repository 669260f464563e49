/*
 * Game moments that open offers; their names are the scenario configuration keys.
 */
namespace Offers
{
    public enum ScenarioLocation
    {
        EverySpin,
        Tray,
        SuccessfulPurchase,
        BuyCoins,
        BigWin
    }
}
