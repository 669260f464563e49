/*
 * Starts the lobby scene through TestScene and checks the rating flow, the gift notification, the
 * bonus wheel, loading of sync game images, the offline store, game loading, exit and audio
 * settings. Each test drives the scene with Engine clicks, steps and timed runs. It then checks UI
 * labels, opened URLs, analytics events, saved preferences and audio state. Engine.Click returns
 * false while a button is not yet clickable, and several tests use that to check when buttons
 * become usable.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class PopupsTests
{
    [Fact]
    public void RateYesOpensRateUsWhoseYesOpensTheStorePageOnce()
    {
        // One data folder is shared so the second Start reads the rating state that the first run
        // saved.
        var dataPath = TestScene.NewDataPath();
        var scene = TestScene.Start(dataPath);
        Engine.Click("RateButton");

        Engine.Click("LikeYes");
        Engine.Run(0.6f);
        Assert.Contains("like_game_yes", Analytic.Events);
        // After LikeYes the like view is hidden, but the popup still counts as showing because the
        // rate-us step is now up.
        Assert.False(scene.RatePopupView.view.activeSelf);
        Assert.True(scene.RatePopupView.IsShowing);
        Assert.Equal("Rate us on Google Play and get 1000 coins!", GameObject.Find("RateUsText").GetComponent<UILabel>().text);

        var coins = GameContext.GameLogic.Coins.Value;
        Engine.Click("RateUsYes");
        Engine.Run(0.6f);

        Assert.Equal("market://details?id=com.example.slots", Engine.OpenedUrls.Last());
        Assert.Equal((coins + 1000).ToString(), GameObject.Find("CoinsLabel").GetComponent<UILabel>().text);
        Assert.False(scene.RatePopupView.IsShowing);
        // Cleared before restarting, so a true value afterwards can only come from the saved
        // state.
        RatePopup.MissionComplete = false;
        TestScene.Start(dataPath);
        Assert.True(RatePopup.MissionComplete);

        // The reward is paid once: rating again opens the store page and adds nothing.
        coins = GameContext.GameLogic.Coins.Value;
        // Cleared so that Single checks the second rating opens exactly one URL.
        Engine.OpenedUrls.Clear();
        Engine.Click("RateButton");
        Engine.Click("LikeYes");
        Engine.Run(0.6f);
        Engine.Click("RateUsYes");
        Assert.Equal("market://details?id=com.example.slots", Engine.OpenedUrls.Single());
        Assert.Equal(coins, GameContext.GameLogic.Coins.Value);
    }

    [Fact]
    public void RateNoAsksWhatToChangeAndSubmitMailsTheFix()
    {
        var scene = TestScene.Start();
        Engine.Click("RateButton");

        Engine.Click("LikeNo");
        // FixSubmit refuses clicks right after LikeNo and becomes clickable after 0.6 seconds.
        Assert.False(Engine.Click("FixSubmit"));
        Engine.Run(0.6f);
        Assert.True(Engine.Click("FixSubmit"));
        Engine.Run(0.6f);

        Assert.Contains("like_game_no", Analytic.Events);
        Assert.StartsWith("mailto:support@localhost?subject=Slots", Engine.OpenedUrls.Last());
        Assert.False(scene.RatePopupView.IsShowing);
    }

    [Fact]
    public void TheGiftOpensTheNotificationThatCountsTheCoinsThenOkHides()
    {
        var scene = TestScene.Start();
        var popup = scene.NotificationPopupView;
        var turn = GameContext.GameLogic.Turn;
        var okClicks = 0;
        popup.OkButtonClick += () => okClicks++;

        Engine.Click("GiftButton");
        Engine.Step();
        Assert.Equal("1000", GameObject.Find("NotificationBonusLabel").GetComponent<UILabel>().text);
        // NotificationOk refuses clicks while the coins count up; after three seconds the label
        // reads 6000 and the click works, firing OkButtonClick once.
        Assert.False(Engine.Click("NotificationOk"));
        Engine.Run(3);
        Assert.Equal("6000", GameObject.Find("NotificationCoinsLabel").GetComponent<UILabel>().text);
        Assert.True(Engine.Click("NotificationOk"));

        Assert.Equal(1, okClicks);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Contains("win-long_4", MasterAudio.PlayingSounds);
        // Showing the popup directly and then closing it adds a second Show event and a Cancel
        // event. All are tagged with the turn read before the gift.
        popup.Show(5000, 700);
        Engine.Step();
        Engine.Click("NotificationClose");
        Assert.Equal(new[] { "Notif_Ad_Show_" + turn, "Notif_Ad_Show_" + turn, "Notif_Ad_Cancel_" + turn },
            Analytic.Events.Where(e => e.StartsWith("Notif_")));
    }

    [Fact]
    public void WheelPromotesTheSyncedGame()
    {
        var scene = TestScene.Start();
        var turn = GameContext.GameLogic.Turn;

        Engine.Click("BonusButton");
        Engine.Step();
        Assert.Equal("Pirate Queen", GameObject.Find("WheelGameName").GetComponent<UILabel>().text);
        Engine.Click("WheelInstall");
        Engine.Click("WheelClose");

        Assert.Equal("market://details?id=com.northwind.piratequeen", Engine.OpenedUrls.Last());
        // Show, click and cancel events are tagged with the turn and logged in that order.
        Assert.Equal(new[] { "Wheel_Ad_Show_" + turn, "Wheel_Ad_Click_" + turn, "Wheel_Ad_Cancel_" + turn },
            Analytic.Events.Where(e => e.StartsWith("Wheel_")));
        Assert.False(scene.WheelPopupView.gameObject.activeSelf);
    }

    [Fact]
    public void SyncGameInfoLoadsIconThenSplashWithDefaultsAndStopsOnDispose()
    {
        var scene = TestScene.Start();
        var iconPath = Path.Combine(TestScene.NewDataPath(), "icon.png");
        File.WriteAllBytes(iconPath, new byte[] { 1, 2, 3 });
        var defaultIcon = new Texture2D(1, 1);
        var defaultSplash = new Texture2D(1, 1);
        // The three infos share an empty splash, so any splash they get must be the default. One
        // icon is readable, one points at a missing file, and one load is disposed right after it
        // starts.
        var loaded = new SyncGameInfo { icon = new Uri(iconPath).AbsoluteUri, splash = "" };
        var missing = new SyncGameInfo { icon = new Uri(iconPath + ".missing").AbsoluteUri, splash = "" };
        var disposed = new SyncGameInfo { icon = new Uri(iconPath).AbsoluteUri, splash = "" };

        loaded.Load(scene.ExitPopupView, defaultIcon, defaultSplash);
        missing.Load(scene.ExitPopupView, defaultIcon, defaultSplash);
        disposed.Load(scene.ExitPopupView, defaultIcon, defaultSplash);
        disposed.Dispose();
        // Waits up to 60 seconds for both live loads to set a splash; the extra half second gives
        // the disposed one time to set its splash if it still would.
        Engine.RunUntil(() => loaded.splashTexture != null && missing.splashTexture != null, 60);
        Engine.Run(0.5f);

        Assert.Equal(new byte[] { 1, 2, 3 }, loaded.texture.bytes);
        Assert.Same(defaultSplash, loaded.splashTexture);
        Assert.Same(defaultIcon, missing.texture);
        Assert.Contains("Failed to load icon", Analytic.Events);
        // After Dispose no splash is ever set, while the missing icon falls back to the default
        // and logs the failure.
        Assert.Null(disposed.splashTexture);
    }

    [Fact]
    public void TheStoreOfflineAsksForInternetAGameLoadsBehindTheDownloadingPopupAndExitQuits()
    {
        var scene = TestScene.Start();
        // With no network, the store does not open; the internet popup asks instead and hides on
        // OK.
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Click("BuyCoinsButton");
        Engine.Step();
        Assert.False(Engine.Click("StoreClose"));
        Assert.True(Engine.Click("InternetOk"));
        Assert.False(scene.InternetPopupView.gameObject.activeSelf);

        // The load first passes through the Loading scene with the downloading popup shown. One
        // step later the game scene is loaded and the popup is hidden.
        ScenesManager.Instance.LoadGame(GameContext.GameFlow.GetGamesWithLevel(2)[0]);
        Assert.Equal("Loading", ScenesManager.Instance.LoadedScene);
        Assert.True(scene.DownloadingPopupView.gameObject.activeSelf);
        Engine.Step();
        Assert.Equal("Lucky Sevens", ScenesManager.Instance.LoadedScene);
        Assert.False(scene.DownloadingPopupView.gameObject.activeSelf);

        Engine.Click("ExitButton");
        Engine.Step();
        // Opening the exit popup does not quit by itself; only ExitYes requests the quit.
        Assert.False(Engine.QuitRequested);
        Engine.Click("ExitYes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AudioSettingsAreReadSavedPausedAndRestored()
    {
        var dataPath = TestScene.NewDataPath();
        TestScene.Start(dataPath);
        // Sound is saved as off, then the scene restarts: music stays on and the master volume is
        // 0.
        PlayerPrefs.SetInt(AudioManager.SFX_KEY, 0);
        PlayerPrefs.Save();
        TestScene.Start(dataPath);
        var audio = AudioManager.Instance;
        Assert.True(audio.Music);
        Assert.Equal(0, MasterAudio.MasterVolumeLevel);

        audio.Sound = true;
        Assert.Equal(1, PlayerPrefs.GetInt(AudioManager.SFX_KEY));
        // Pausing twice zeroes both volumes but leaves the saved settings at 1. A single
        // RestoreSound then brings music and sound back.
        AudioManager.PauseSound();
        AudioManager.PauseSound();
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt(AudioManager.MUSIC_KEY, 1), PlayerPrefs.GetInt(AudioManager.SFX_KEY, 1) });
        Assert.Equal(new float[] { 0, 0 }, new[] { MasterAudio.PlaylistMasterVolume, MasterAudio.MasterVolumeLevel });
        AudioManager.RestoreSound();

        Assert.True(audio.Music && audio.Sound);
        AudioManager.PlaySound("Spin");
        AudioManager.ChangePlaylist("Lobby");
        Assert.Contains("Spin", MasterAudio.PlayingSounds);
        Assert.Equal("Lobby", MasterAudio.CurrentPlaylist);
        AudioManager.StopSound("Spin");
        audio.StopAllPlaylist();
        Assert.DoesNotContain("Spin", MasterAudio.PlayingSounds);
        Assert.Null(MasterAudio.CurrentPlaylist);
    }
}
