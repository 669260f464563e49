using System.Globalization;
using GameLogic;
using Offers;
using UnityEngine;

/// <summary>
/// The slot's buttons and labels: a spin, the next and previous bet, the gift coins (shown in the notification
/// popup). A spin joins the coins view, the level bar, the win splashes and the offers; a big win's splash hiding
/// enters the offers for wins.
/// </summary>
public class SlotController : MonoBehaviour
{
    public UIButton spinButton;
    public UIButton nextBetButton;
    public UIButton prevBetButton;
    public UIButton giftButton;
    public UILabel betLabel;
    public UILabel winLabel;
    public UILabel giftLabel;
    public CoinsController coinsView;
    public DiamondsController diamondsView;
    public WinPopup winPopup;
    public NotificationPopup notificationPopup;

    private GameLogicAdapter logic;
    private long shownWin;

    protected void Start()
    {
        logic = GameContext.GameLogic;
        diamondsView.Initialize(logic.Diamonds);
        PopupsManager.Instance.inGamePopups.levelPopup.CoinsChanged += coinsView.UpdateView;
        winPopup.HideWinPopup += WinPopup_HideWinPopup;
        logic.Bet.LevelChanged += UpdateBetLabel;
        EventDelegate.Set(spinButton.onClick, SpinButton_Click);
        EventDelegate.Set(nextBetButton.onClick, () => logic.Bet.SetNextLevel());
        EventDelegate.Set(prevBetButton.onClick, () => logic.Bet.SetPrevLevel());
        EventDelegate.Set(giftButton.onClick, GiftButton_Click);
        UpdateBetLabel();
    }

    // Each touch of the screen is recorded for the offers' conditions.
    protected void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OffersManager.Instance.RegisterTouch(logic.Turn);
        }
    }

    private void SpinButton_Click()
    {
        if (!logic.Spin(false))
        {
            Logger.Log("Not enough coins to spin", "GameLogic");
            return;
        }
        var win = logic.LastWin;
        logic.Coins.ProcessTurn();
        logic.Coins.FinishOperation(logic.Coins.StartCoinsWin());
        winLabel.text = win.value.ToString(CultureInfo.InvariantCulture);
        coinsView.UpdateView();
        diamondsView.ShowCardsAnimations(win);
        diamondsView.ShowDiamondsMovingFromSpinButton(logic.SpinLineExp);
        if (win.classWin.HasValue)
        {
            shownWin = win.value;
            winPopup.Show(win.classWin.Value, win.value);
        }
        diamondsView.CheckNewLevel();
        OffersManager.Instance.EnterToEverySpinLocation();
    }

    private void GiftButton_Click()
    {
        if (logic.Coins.IsGiftCoins)
        {
            var gift = logic.Coins.TakeGiftCoins();
            coinsView.UpdateView();
            notificationPopup.Show(logic.Coins.Value, gift);
        }
        giftLabel.text = logic.Coins.GiftTimeString;
    }

    private void UpdateBetLabel()
    {
        betLabel.text = logic.Bet.Value.ToString(CultureInfo.InvariantCulture);
    }

    private void WinPopup_HideWinPopup(object sender, WinPopup.HideWinPopupArgs e)
    {
        // cwBig, cwExtraBig and cwUltraBig are, in order, a BigWin, MegaWin and UltraWin.
        if (e.ClassWin <= GameClassWin.cwUltraBig)
        {
            OffersManager.Instance.EnterToOfferLocation(ScenarioLocation.BigWin, shownWin, WinSize.BigWin + (int)e.ClassWin);
        }
    }
}
