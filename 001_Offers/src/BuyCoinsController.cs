using Offers;
using UnityEngine;

/// <summary>
/// The buy-coins button: it opens the BuyCoins offers, or with no internet the popup that asks for it; the time
/// offer's tray icon sits on it.
/// </summary>
public class BuyCoinsController : MonoBehaviour
{
    public UIButton buyCoinsButton;
    public CheckInternetConnectionPopup checkInternetConnectionPopup;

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
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            checkInternetConnectionPopup.Show();
            return;
        }
        OffersManager.Instance.EnterToOfferLocation(ScenarioLocation.BuyCoins);
    }
}
