/*
 * A BonusGamePopup that reports bonus coins: Show plays the opening animation, counts the coins up
 * on an odometer while the OK button is hidden, and logs an analytics event tagged with the
 * current turn. OK raises OkButtonClick and then either hides or, when NeedToShowAd returns true,
 * rotates to the try-new-slot panel. Close and install clicks extend the base handlers with their
 * own turn-tagged events.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class NotificationPopup : BonusGamePopup
{
    [SerializeField]
    protected UILabel additionalCoins;

    [SerializeField]
    protected ResizebleOdometer coinsOdometer;

    [SerializeField]
    protected UIButton okButton;

    [SerializeField]
    protected Animation youGotBonus;

    public event Action OkButtonClick;

    protected void FireOkButtonClickEvent()
    {
        var handler = OkButtonClick;
        if (handler != null) handler();
    }

    protected override void Start()
    {
        base.Start();
        GameObjectUtility.SetEventDelegate(okButton, OnOkButtonClick);
    }

    /// <summary>
    /// AnimationTime and the wait are both three seconds, so OK reappears when the count finishes.
    /// </summary>
    private IEnumerator ShowOdometer(long coins)
    {
        okButton.gameObject.SetActive(false);
        coinsOdometer.AnimationTime = 3f;
        coinsOdometer.ShowNumber(coins);
        yield return new WaitForSeconds(3f);
        okButton.gameObject.SetActive(true);
    }

    public void Show(long coins, long bonusCoins)
    {
        gameObject.SetActive(true);
        StartCoroutine(AnimateAndShow(youGotBonus, "Open"));
        // The try-new-slot panel stays hidden until Rotate opens it.
        tryNewSlot.gameObject.SetActive(false);
        additionalCoins.text = bonusCoins.ToString(CultureInfo.InvariantCulture);
        StartCoroutine(ShowOdometer(coins));
        AudioManager.PlaySound("win-long_4");
        int currentTurn = GameContext.GameLogic.Turn;
        Analytic.SendEvent(string.Format("Notif_Ad_Show_{0}", currentTurn), 4);
    }

    protected override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        int currentTurn = GameContext.GameLogic.Turn;
        Analytic.SendEvent(string.Format("Notif_Ad_Cancel_{0}", currentTurn), 6);
    }

    protected override void OnInstallButtonClick()
    {
        base.OnInstallButtonClick();
        int currentTurn = GameContext.GameLogic.Turn;
        Analytic.SendEvent(string.Format("Notif_Ad_Click_{0}", currentTurn), 5);
    }

    private bool NeedToShowAd()
    {
        return false;
    }

    private void OnOkButtonClick()
    {
        // Listeners hear the click before the popup starts to hide.
        FireOkButtonClickEvent();
        if (NeedToShowAd())
        {
            StartCoroutine(Rotate());
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Each step waits for the previous animation: the bonus panel closes, sync info is set, then
    /// the try-new-slot panel opens and its showing is logged.
    /// </summary>
    private IEnumerator Rotate()
    {
        yield return StartCoroutine(AnimateAndHide(youGotBonus, "Close"));
        SetSyncInfo();
        AudioManager.PlaySound("win-med_4");
        yield return StartCoroutine(AnimateAndShow(tryNewSlot, "Open"));
        int spin = GameContext.GameLogic.Turn;
        Analytic.SendEvent(string.Format("Notif_Ad_Show_Second_{0}", spin), 7);
    }
}
