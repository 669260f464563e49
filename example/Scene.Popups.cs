using System.Reflection;
using UnityEngine;

// The popups' part of the scene: rate, rate-us, notification, wheel-of-fortune bonus game, internet check, exit and
// downloading popups, each closed until the game opens it: the gift coins open the notification, the store with no
// internet the internet check, a game's loading the downloading popup; the buttons "RateButton" and "ExitButton" open
// the rate and exit popups, and "ExitNo" closes the exit popup (wired in the scene, as the editor wires a button).
public partial class Scene
{
    public RatePopup RatePopupView;
    public RateUsPopup RateUsPopupView;
    public NotificationPopup NotificationPopupView;
    public WheelOfFortuneBonusGamePopup WheelPopupView;
    public CheckInternetConnectionPopup InternetPopupView;
    public ExitConfirmationPopup ExitPopupView;
    public GameIsBeingDownloadedPopup DownloadingPopupView;

    partial void BuildPopups()
    {
        typeof(RatePopup).GetField("missionComplete", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        foreach (var field in new[] { "paused", "wasMusic", "wasSound" })
        {
            typeof(AudioManager).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }

        RateUsPopupView = Create<RateUsPopup>("RateUsPopup", null, true, p =>
        {
            var view = AnimatedView(p);
            Set(p, "buttonYes", Art.Button("RateUsYes", view, null));
            Set(p, "buttonNo", Art.Button("RateUsNo", view, null));
            Set(p, "mainTextLabel", Art.Label("RateUsText", view));
            Set(p, "buttonTextLabel", Art.Label("RateUsButtonText", view));
        });
        RatePopupView = Create<RatePopup>("RatePopup", null, true, p =>
        {
            var view = AnimatedView(p);
            var rate = Art.Child("Rate", view);
            Set(p, "rate", rate);
            Set(p, "buttonYes", Art.Button("LikeYes", rate, null));
            Set(p, "buttonNo", Art.Button("LikeNo", rate, null));
            var whatChange = Art.Child("WhatChange", view);
            whatChange.SetActive(false);
            Set(p, "whatChange", whatChange);
            Set(p, "whatChangeSubmitButton", Art.Button("FixSubmit", whatChange, null));
            Set(p, "whatChangeNoButton", Art.Button("FixNo", whatChange, null));
            Set(p, "rateUsPopup", RateUsPopupView);
        });
        NotificationPopupView = Create<NotificationPopup>("NotificationPopup", null, false, p =>
        {
            BonusGame(p, "Notification");
            var youGotBonus = Art.View("YouGotBonus", p.gameObject);
            Set(p, "youGotBonus", youGotBonus);
            Set(p, "additionalCoins", Art.Label("NotificationBonusLabel", youGotBonus.gameObject));
            Set(p, "coinsOdometer", Create<ResizebleOdometer>("NotificationOdometer", youGotBonus.gameObject, true,
                o => Set(o, "label", Art.Label("NotificationCoinsLabel", o.gameObject))));
            // The OK button shows once the coins are counted.
            var okButton = Art.Button("NotificationOk", youGotBonus.gameObject, null);
            okButton.gameObject.SetActive(false);
            Set(p, "okButton", okButton);
        });
        WheelPopupView = Create<WheelOfFortuneBonusGamePopup>("WheelOfFortunePopup", null, false, p => BonusGame(p, "Wheel"));
        Set(MinigamesView, "wheelOfFortunePopup", WheelPopupView);
        InternetPopupView = Create<CheckInternetConnectionPopup>("CheckInternetConnectionPopup", null, false,
            p => Set(p, "okButton", Art.Button("InternetOk", p.gameObject, null)));
        ExitPopupView = Create<ExitConfirmationPopup>("ExitConfirmationPopup", null, true, p =>
        {
            var view = AnimatedView(p);
            Set(p, "yesButton", Art.Button("ExitYes", view, null));
            Art.Button("ExitNo", view, p.Hide);
        });
        DownloadingPopupView = Create<GameIsBeingDownloadedPopup>("GameIsBeingDownloadedPopup", null, false,
            p => Art.Label("DownloadingText", p.gameObject).text = "The game is being downloaded");

        SlotView.notificationPopup = NotificationPopupView;
        BuyCoinsView.checkInternetConnectionPopup = InternetPopupView;
        Set(ScenesManager.Instance, "downloadingPopup", DownloadingPopupView);
        Art.Button("RateButton", null, RatePopupView.Show);
        Art.Button("ExitButton", null, ExitPopupView.Show);
    }

    // The popup's view, closed, with its show and hide clips.
    static GameObject AnimatedView(AnimatedPopup popup)
    {
        popup.view = Art.Child(popup.name + "View", popup.gameObject);
        popup.view.SetActive(false);
        popup.animatedComponent = Art.Animation(popup.view, "Show", 0.5f, "Hide", 0.5f);
        popup.showAnimationName = "Show";
        popup.hideAnimationName = "Hide";
        return popup.view;
    }

    // A close button, and the promoted game (name, install button) that opens in tryNewSlot.
    static void BonusGame(BonusGamePopup popup, string name)
    {
        Set(popup, "closeButton", Art.Button(name + "Close", popup.gameObject, null));
        var tryNewSlot = Art.View(name + "TryNewSlot", popup.gameObject);
        Set(popup, "tryNewSlot", tryNewSlot);
        Set(popup, "gameNameLabel", Art.Label(name + "GameName", tryNewSlot.gameObject));
        Set(popup, "installButton", Art.Button(name + "Install", tryNewSlot.gameObject, null));
        Set(popup, "defaultIcon", new Texture2D(1, 1));
        Set(popup, "defaultSplash", new Texture2D(1, 1));
    }
}
