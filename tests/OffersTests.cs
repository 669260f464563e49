/*
 * Drives the built game scene by clicking named buttons and advancing the engine clock, and checks
 * what the offers system shows, pays, pauses and records. Start builds the scene in a data folder,
 * can run a hook before the first frame, runs half a second and requires the offers manager to be
 * initialized. Click, Shown and Label are the shared probes that every test relies on. Results are
 * read back from the game balance, Time.timeScale, the analytics event list, saved preferences and
 * SQL counts on the offers database.
 */
using System;
using Billing;
using Newtonsoft.Json.Linq;
using Offers;
using TapjoyUnity;
using UnityEngine;
using Xunit;

public class OffersTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this starts null in every test and is then kept
    /// across later Start calls in that test, letting a restart read the same saved state.
    /// </summary>
    private string dataPath;

    private OffersManager Start(Action beforeStart = null)
    {
        // The coalescing keeps the first folder on a second Start, so persisted offers and
        // purchases survive the rebuild.
        dataPath = dataPath ?? TestScene.NewDataPath();
        Scene.Build(dataPath);
        // The hook runs after the scene is built but before any engine time passes, so whatever it
        // queues is seen during initialization.
        if (beforeStart != null)
            beforeStart();
        // Half a second is all the time initialization gets; the assertion below fails the test if
        // the manager is not ready by then.
        Engine.Run(0.5f);
        Assert.True(OffersManager.Instance.Initialized);
        return OffersManager.Instance;
    }

    private static void Click(string button)
    {
        // Engine.Click returns false when the button is not found or not clickable, and the
        // message names that button.
        Assert.True(Engine.Click(button), "no " + button);
        // One second after each click lets popup transitions and the next queued offer settle
        // before the caller checks anything.
        Engine.Run(1f);
    }

    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    private static string Label(string name)
    {
        // GameObject.Find returns null for an absent object, so reading a label also fails the
        // test when the label is not shown.
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    // The saved time offer (600 s) started that many seconds ago, then the game starts again.
    private void RestartWithTimeOfferStarted(int secondsAgo)
    {
        // Moving StartTime back makes the reloaded offer count from then: with secondsAgo 598,
        // only 2 of the 600 seconds remain.
        var saved = JObject.Parse(PersistenceManager.GetString("TimeOffer", ""));
        saved["StartTime"] = DateTime.Now.AddSeconds(-secondsAgo);
        PersistenceManager.SetString("TimeOffer", saved.ToString());
        // Saved before Start because Start rebuilds the scene from the same folder, and the edited
        // offer must already be stored.
        PersistenceManager.Save();
        Start();
    }

    [Fact]
    public void BuyCoinsButtonShowsTheQueuePausedAndCloseEndsTheSession()
    {
        var manager = Start();
        Assert.Equal(new[] { "store", "ads", "social" }, manager.AssetBundles);
        // Exactly one session row exists right after start-up.
        Assert.Equal(1, TestScene.Count("SELECT COUNT(*) FROM sessions"));

        Click("BuyCoinsButton");

        Assert.Equal("Coin store", Label("StoreTitle"));
        // Opening the store pauses the game: timeScale is 0 while the queue of popups runs, and
        // the wait icon stays up.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("WaitIcon"));
        Assert.Contains("store_open", Analytic.Events);
        // The BuyCoins queue runs four popups in this order: store, video, wall, connect. Each
        // close advances to the next one, and after the last the game resumes.
        Click("StoreClose");
        Click("VideoClose");
        Click("WallClose");
        Click("ConnectClose");
        Assert.False(Shown("ConnectClose"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("WaitIcon"));
        // All four closes are logged for BuyCoins with user_action 2.
        Assert.Equal(4, TestScene.Count("SELECT COUNT(*) FROM offer_displays WHERE location = 'BuyCoins' AND user_action = 2"));
    }

    [Fact]
    public void BuyUnpaidClosesNotConvertedAndApprovedPaysConfirmsAndEntersSuccessfulPurchaseOnce()
    {
        Start();
        Click("BuyCoinsButton");
        Assert.Equal("$4.99", Label("StorePrice"));
        Assert.Equal("$9.99", Label("StoreOldPrice"));
        var multiplier = GameLogicAdapter.PrizeMultiplayer;
        // 120 base coins scaled by the prize multiplier, formatted with a group separator: a
        // multiplier of 10 reads "1,200".
        Assert.Equal((120 * multiplier).ToString("0,0"), Label("StoreCoins"));
        Assert.Equal("20%", Label("StoreGain"));
        Assert.Equal("+10%", Label("StoreGainMore"));
        Assert.Equal(GameLogicAdapter.CurrentLevel.ToString(), Label("StoreLevel"));

        Click("StoreBuy");

        // Billing has not approved the product, so buying closes the store and moves to the video.
        // A failed purchase is recorded, and the store display is recorded with converted 2 for
        // coins_medium.
        Assert.False(Shown("StoreBuy"));
        Assert.True(Shown("VideoWatch"));
        Assert.Equal(1, TestScene.Count("SELECT COUNT(*) FROM purchases WHERE product = 'coins_medium' AND success = 0"));
        Assert.Equal(1, TestScene.Count("SELECT COUNT(*) FROM offer_displays WHERE offer = 'store' AND converted = 2 AND product = 'coins_medium'"));
        Click("VideoClose");
        Click("WallClose");
        Click("ConnectClose");

        // Once approved, the next StoreBuy succeeds and credits the same 120 × multiplier the
        // store showed, counted as one purchase.
        BillingService.Approve("coins_medium");
        var balance = GameLogicAdapter.GameBalance;
        Click("BuyCoinsButton");
        Click("StoreBuy");

        Assert.Equal(balance + 120 * multiplier, GameLogicAdapter.GameBalance);
        Assert.Equal(1, PaymentManager.Instance.PurchaseCount);
        Assert.Equal((120 * multiplier).ToString("0,0"), Label("ConfirmReward"));
        Click("ConfirmOk");
        // After the confirm popup the connect popup follows, and exactly one display is logged at
        // SuccessfulPurchase.
        Assert.True(Shown("ConnectClose"));
        Click("ConnectClose");
        Assert.Equal(1, TestScene.Count("SELECT COUNT(*) FROM offer_displays WHERE location = 'SuccessfulPurchase'"));
        Assert.Equal(1f, Time.timeScale);

        // A payer gets the store's first tier, no starter pack and no interstitial.
        Click("BuyCoinsButton");
        // After a purchase the price is $9.99, which was the old, struck-through price for a
        // non-payer.
        Assert.Equal("$9.99", Label("StorePrice"));
        Click("StoreClose");
        Click("VideoClose");
        Click("WallClose");
        Click("ConnectClose");
        // EverySpin is entered directly, yet no starter pack or interstitial is logged for this
        // payer.
        OffersManager.Instance.EnterToOfferLocation(ScenarioLocation.EverySpin);
        Engine.Run(1f);
        Assert.Equal(0, TestScene.Count("SELECT COUNT(*) FROM offer_displays WHERE offer IN ('starter_pack', 'interstitial')"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TapJoyInitialRewardOpensTheConfirmPopupOfTheFirstTapJoyOffer()
    {
        // The credit is queued before start-up, so initialization pays it and opens the confirm
        // popup at once.
        Start(() => Tapjoy.Credit(1500));

        // 5000 is the balance a fresh save starts with in this test.
        Assert.Equal(5000 + 1500, GameLogicAdapter.GameBalance);
        Assert.Equal("1,500", Label("ConfirmReward"));
        Click("ConfirmOk");
        Assert.False(Shown("ConfirmOk"));
    }

    [Fact]
    public void RewardedVideoPaysItsRewardAndAnOfferWithNoProviderAbleToShowIsSkipped()
    {
        Start();
        var balance = GameLogicAdapter.GameBalance;
        // The cast truncates: a multiplier of 3 gives 7.5, which is paid and shown as 7.
        var reward = (int) (2.5 * GameLogicAdapter.PrizeMultiplayer);
        Click("BuyCoinsButton");
        Click("StoreClose");
        Assert.Equal($"Watch a video for {reward} coins", Label("VideoReward"));
        // An ad of the same network closed on the ad networks' screen pays nothing.
        Click("AdProviders");
        Click("UnityAds/ShowInterstitial");
        Assert.Equal(balance, GameLogicAdapter.GameBalance);

        Click("VideoWatch");
        // The extra second lets the video finish and its reward be paid.
        Engine.Run(1f);

        Assert.Equal(balance + reward, GameLogicAdapter.GameBalance);
        // With the "0,0" format, a one-digit reward such as 7 reads "07", so the label is compared
        // in the same format.
        Assert.Equal(reward.ToString("0,0"), Label("ConfirmReward"));
        Click("ConfirmOk");
        // The ad interval has not passed: the video offer is skipped.
        Click("BuyCoinsButton");
        Click("StoreClose");
        // Without the video offer, the wall popup follows the store directly.
        Assert.True(Shown("WallOpen"));
    }

    [Fact]
    public void OfferWallButtonAddsTheCoinsCollectedOnTheWall()
    {
        Start();
        var balance = GameLogicAdapter.GameBalance;
        Click("BuyCoinsButton");
        Click("StoreClose");
        Click("VideoClose");
        Tapjoy.Credit(300);

        // The player presses the button again as the wall closes.
        while (GameLogicAdapter.GameBalance == balance && Engine.Click("WallOpen"))
            Engine.Step();
        Engine.Run(1f);

        Assert.Equal(balance + 300, GameLogicAdapter.GameBalance);
        Assert.Equal("300", Label("ConfirmReward"));
    }

    [Fact]
    public void EverySpinIsEnteredOnEveryEverySpinAdThCall()
    {
        var manager = Start();
        for (var spin = 1; spin <= 4; spin++)
            manager.EnterToEverySpinLocation();
        Engine.Run(1f);
        Assert.False(Shown("StarterClose"));

        manager.EnterToEverySpinLocation();
        Engine.Run(1f);

        Assert.True(Shown("StarterClose"));
    }

    [Fact]
    public void InterstitialClickCountsAsConverted()
    {
        var manager = Start();
        manager.EnterToOfferLocation(ScenarioLocation.EverySpin);
        Engine.Run(1f);
        // From here the ad unit reports a click. The interstitial shown after the starter pack
        // closes is therefore logged as converted, and the game ends unpaused.
        AdNetworks.AdUnit.Clicks = true;

        Click("StarterClose");
        Engine.Run(1f);

        Assert.Equal(1, TestScene.Count("SELECT COUNT(*) FROM offer_displays WHERE offer = 'interstitial' AND converted = 1"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TimeOfferCountsDownGoesToTheTrayReopensAndIsRestored()
    {
        var manager = Start();
        manager.EnterToOfferLocation(ScenarioLocation.EverySpin);
        Engine.Run(1f);
        // A 600-second offer just started reads 9:5x, just under ten minutes, and shows the clock
        // layout rather than the ordinary one.
        Assert.StartsWith("9:5", Label("StarterTime"));
        Assert.True(Shown("StarterClock"));
        Assert.False(Shown("StarterOrdinary"));
        Click("StarterClose");
        Engine.Run(1f);

        // Once closed, the offer keeps counting down on the tray timer.
        Assert.StartsWith("9:5", Label("TimerLabel"));
        var hidden = false;
        // The handler notes, at the moment loading starts, whether the tray icon is hidden; the
        // next assertion requires that it was.
        ScenesManager.Instance.LevelStartLoading += () => hidden = !Shown("TimerIcon");
        ScenesManager.Instance.LoadLobby(false, false);
        Assert.True(hidden);
        // The tray button reopens the same offer with its time still running, and closing it puts
        // the icon back.
        Click("TimerButton");
        Assert.StartsWith("9:5", Label("StarterTime"));
        Click("StarterClose");
        Assert.True(Shown("TimerIcon"));

        // Left in the tray, the icon hides when the time is up and the offer is cleared.
        var saved = PersistenceManager.GetString("TimeOffer", "");
        RestartWithTimeOfferStarted(598);
        // With 2 seconds left, the icon must disappear within 100 seconds of engine time, and the
        // saved offer is then cleared to an empty string.
        Assert.True(Engine.RunUntil(() => !Shown("TimerIcon"), 100f));
        Assert.Equal("", PersistenceManager.GetString("TimeOffer", null));

        PersistenceManager.SetString("TimeOffer", saved);
        RestartWithTimeOfferStarted(598);
        Assert.True(Shown("TimerIcon"));
        Click("TimerButton");
        // Opened just before expiry, the popup swaps its buy button for a disabled one and shows
        // the time-is-up notice. Closing it removes the icon and clears the saved offer.
        Assert.True(Engine.RunUntil(() => Shown("StarterBuyDisabled"), 100f));
        Assert.False(Shown("StarterBuy"));
        Assert.True(Shown("StarterTimeIsUp"));
        Click("StarterClose");

        Assert.False(Shown("TimerIcon"));
        Assert.Equal("", PersistenceManager.GetString("TimeOffer", null));
    }

    // Spins until a big win; each splash hides before the next spin. Returns the win.
    private static long BigWin()
    {
        BaseGameLogic.GameWinRecord win;
        do
        {
            Click("SpinButton");
            win = GameContext.GameLogic.LastWin;
            // A null classWin means the spin won nothing, so only a winning spin waits three
            // seconds.
            if (win.classWin != null)
                Engine.Run(3f);
        }
        while (win.classWin != GameLogic.GameClassWin.cwBig);
        return win.value;
    }

    [Fact]
    public void BigWinsOfferTheDoubleWinVideoAndAfterTouchesTheShareAsFarAsFacebookAllows()
    {
        // Every win is big but five of a kind; no spin enters EverySpin.
        TestScene.StartWith("{ \"EverySpinAd\": 1000 }", "{ \"bigWins\": [1, 1000, 1000] }");
        for (var touch = 0; touch < 10; touch++)
            Click("PrevBetButton");

        var win = BigWin();
        // The first big win shows the share button. Closing it offers a video that pays the win
        // amount again.
        Assert.True(Shown("ShareButton"));
        Click("ShareClose");
        Assert.Equal($"Watch a video to win {win} more coins", Label("VideoReward"));
        var balance = GameLogicAdapter.GameBalance;
        Click("VideoWatch");
        Engine.Run(1f);
        Assert.Equal(balance + win, GameLogicAdapter.GameBalance);
        Click("ConfirmOk");

        win = BigWin();
        balance = GameLogicAdapter.GameBalance;
        Click("ShareButton");
        // Sharing posts exactly one victory to Facebook containing the win, and also adds the win
        // to the balance.
        Assert.Contains($"Big Win of {win} coins", Assert.Single(Facebook.Unity.FB.Victories).Value);
        Assert.Equal(balance + win, GameLogicAdapter.GameBalance);
        Click("ConfirmOk");

        BigWin();
        // By the third big win the share is no longer offered, and only one converted share_win
        // display exists for BigWin.
        Assert.False(Shown("ShareButton"));
        Assert.Equal(1, TestScene.Count("SELECT COUNT(*) FROM offer_displays WHERE offer = 'share_win' AND location = 'BigWin' AND converted = 1"));
    }

    [Fact]
    public void MissingPrefabAndExceptionAreLoggedAndTheQueueGoesOn()
    {
        Start();
        // With this bundle registered, the store fails with a logged prefab error, and the queue
        // goes straight on to the video.
        Engine.AddAssetBundle("offers/store.bundle");
        // Loaded elsewhere, so the offers can't have the social bundle.
        AssetBundle.LoadFromFile("offers/social.bundle");
        Click("BuyCoinsButton");
        Assert.Contains("Failed to load prefab StorePopup from offer offers/store.bundle", Analytic.Events);
        Assert.True(Shown("VideoClose"));
        Click("VideoClose");
        Click("WallClose");
        // The social bundle fails to load too, is logged, and the game still ends unpaused.
        Assert.Contains(Analytic.Events, e => e.StartsWith("Failed to load offer offers/social.bundle"));
        Assert.Equal(1f, Time.timeScale);

        // Count is used only to run the statement. With the purchases table gone, entering
        // BuyCoins throws; the error is logged and the remaining popups still run.
        TestScene.Count("DROP TABLE purchases");
        Click("BuyCoinsButton");

        Assert.Contains(Analytic.Events, e => e.StartsWith("Error on EnterToOfferLocation Location: BuyCoins"));
        Click("VideoClose");
        Click("WallClose");
        Assert.Equal(1f, Time.timeScale);
    }
}
