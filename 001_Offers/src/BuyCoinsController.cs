using Offers;
using UnityEngine;

/// <summary>
/// The buy-coins button: it opens the BuyCoins offers; the time offer's tray icon sits on it.
/// </summary>
public class BuyCoinsController : MonoBehaviour
{
    public UIButton buyCoinsButton;

    public static BuyCoinsController Instance { get; private set; }

    protected void Awake()
    {
        Instance = this;
    }

    protected void Start()
    {
        EventDelegate.Set(buyCoinsButton.onClick, BuyCoinsButton_Click);
    }

    private void BuyCoinsButton_Click()
    {
        OffersManager.Instance.EnterToOfferLocation(ScenarioLocation.BuyCoins);
    }
}
