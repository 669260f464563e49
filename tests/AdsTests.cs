/*
 * Drives every ad network's provider through its view on the test screen. Each test runs the
 * engine for a stretch of game time with Engine.Run, presses buttons by name with Engine.Click,
 * and then checks the provider, its events and the view's labels. The static AdUnit.Fails makes
 * loads fail, AdUnit.Clicks makes closes count as clicks, and Application.internetReachability
 * cuts the network. The provider and the labels are private fields of AdProviderView read by
 * reflection, so the tests depend on those field names. RunTo takes an absolute scene time, while
 * Engine.Run takes a length of time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AdNetworks;
using ChartboostSDK;
using Offers;
using TapjoyUnity;
using UnityEngine;
using Xunit;

// The ad networks on their AdProviderView test screen ("<type>View", buttons "<type>/<what>"), opened by its button
// once the game's own providers have started.
public class AdsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the scene is started and the providers screen
    /// opened again before every one.
    /// </summary>
    public AdsTests()
    {
        TestScene.Start();
        Engine.Click("AdProviders");
    }

    /// <summary>
    /// GetField looks only at instance fields of the runtime type and does not find private fields
    /// declared on a base class. A missing name gives null, so the test ends in a
    /// NullReferenceException instead of an assertion failure.
    /// </summary>
    private static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    /// <summary>
    /// GameObject.Find returns only objects active in the hierarchy, so a view that is hidden or
    /// absent gives null and the GetComponent call throws.
    /// </summary>
    private static AdProviderView View(string type)
    {
        return GameObject.Find(type + "View").GetComponent<AdProviderView>();
    }

    private static IAdProvider Provider(string type)
    {
        return Field<IAdProvider>(View(type), "provider");
    }

    private static string Label(string type, string field)
    {
        return Field<UILabel>(View(type), field).text;
    }

    /// <summary>
    /// Runs until the absolute scene time given: at Time.time 0.5, RunTo(29.8) runs for 29.3
    /// seconds.
    /// </summary>
    private static void RunTo(float time)
    {
        Engine.Run(time - Time.time);
    }

    [Theory]
    [InlineData("ChartBoost")]
    [InlineData("Appnext")]
    [InlineData("Applovin")]
    [InlineData("Vungle")]
    [InlineData("UnityAds")]
    public void ProviderShowsWhatItLoadedAndReportsTheClose(string type)
    {
        // One second lets the first loads complete before anything is shown.
        Engine.Run(1);
        var provider = Provider(type);
        var clicks = new List<bool>();
        provider.CloseAd += (sender, e) => clicks.Add(e.WasClick);

        Assert.True(provider.CanShowInterstitial());
        Assert.True(Engine.Click(type + "/ShowInterstitial"));
        // While the ad is on screen, the game may not quit on pause and the sound is off; both
        // come back once the ad closes within the next half second.
        Assert.False(ApplicationManager.CanQuitOnPause);
        Assert.False(AudioManager.Instance.Sound);
        Engine.Run(0.5f);
        Assert.True(ApplicationManager.CanQuitOnPause);
        Assert.True(AudioManager.Instance.Sound);

        Assert.True(provider.CanShowRewardedVideo());
        // From here on, closes report a click, so the interstitial's close gave false and the
        // rewarded video's close gives true.
        AdUnit.Clicks = true;
        Engine.Click(type + "/ShowRewardedVideo");
        Assert.False(ApplicationManager.CanQuitOnPause);
        Engine.Run(0.5f);
        Assert.True(ApplicationManager.CanQuitOnPause);
        Assert.Equal(new[] { false, true }, clicks);
        // The view's state label mirrors the provider's last message.
        Assert.Equal(provider.StateMassage, Label(type, "stateLabel"));
        Assert.Throws<NotSupportedException>(() => provider.ShowOfferWall());
    }

    [Theory]
    [InlineData("Appnext", 180f, false)]
    [InlineData("Applovin", 30f, false)]
    [InlineData("Applovin", 60f, true)]
    public void FailedLoadIsRetriedAfterItsDelay(string type, float delay, bool rewarded)
    {
        // Only the load made in the first half second fails and later attempts succeed, so the
        // checks below see when the retry happens.
        AdUnit.Fails = true;
        Engine.Run(0.5f);
        AdUnit.Fails = false;
        var provider = Provider(type);
        Func<bool> loaded = () => rewarded ? provider.CanShowRewardedVideo() : provider.CanShowInterstitial();
        // For Applovin's rewarded video, the ad is still missing at 59.8 s and loaded by 60.5 s,
        // which brackets its 60 s delay.
        RunTo(delay - 0.2f);
        Assert.False(loaded());
        RunTo(delay + 0.5f);
        Assert.True(loaded());
    }

    [Fact]
    public void AShowWithNothingLoadedReportsItsFailureAndClosesSoTheSoundComesBack()
    {
        Engine.Run(1);
        var log = new StringWriter();
        // The log is captured to find the failure message, and it is put back before the asserts
        // so that a failing one does not leave the output redirected.
        Engine.Output = log;
        var closes = 0;
        Provider("ChartBoost").CloseAd += (sender, e) => closes++;

        // The first press shows the ad loaded during the first second. The second press finds
        // nothing loaded, yet both presses end in a close.
        Engine.Click("ChartBoost/ShowInterstitial");
        Engine.Click("ChartBoost/ShowInterstitial");
        Engine.Run(0.5f);

        Engine.Output = Console.Out;
        Assert.Contains("Chartboost: DidFailToLoadInterstitial", log.ToString());
        Assert.Equal(2, closes);
        Assert.True(ApplicationManager.CanQuitOnPause);
        Assert.True(AudioManager.Instance.Sound);
    }

    [Fact]
    public void ChartboostRetriesEverySecondThirtyTimesThenEveryTwoMinutes()
    {
        // Loads fail for the first 40 s. By the test's name, the per-second retries run out near
        // 30 s and the next falls about 120 s later, near 150 s. So the ad is missing at 140 s,
        // although loads succeed again from 40 s, and it is there by 160 s.
        AdUnit.Fails = true;
        Engine.Run(40);
        AdUnit.Fails = false;
        RunTo(140);
        Assert.False(Chartboost.hasInterstitial(CBLocation.Default));
        RunTo(160);
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
    }

    [Theory]
    [InlineData("ChartBoost")]
    [InlineData("Appnext")]
    [InlineData("Applovin")]
    [InlineData("Vungle")]
    [InlineData("UnityAds")]
    public void WithoutNetworkTheLoadWaitsForItsReturn(string type)
    {
        // Five seconds offline load nothing. Yet 0.3 s after the network returns the ad is there,
        // far sooner than the retry delays above, so the load follows the network coming back.
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Run(5);
        Assert.False(Provider(type).CanShowInterstitial());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Run(0.3f);
        Assert.True(Provider(type).CanShowInterstitial());
    }

    [Fact]
    public void ApplovinListenerTurnsMessagesIntoEvents()
    {
        var listener = new GameObject().AddComponent<ApplovinListener>();
        var events = new List<string>();
        listener.DidCacheInterstitial += (sender, e) => events.Add("DidCacheInterstitial");
        listener.DidCacheRewardedVideo += (sender, e) => events.Add("DidCacheRewardedVideo");
        listener.FailedToLoadInterstitital += (sender, e) => events.Add("FailedToLoadInterstitital");
        listener.FailedToLoadRewardedVideo += (sender, e) => events.Add("FailedToLoadRewardedVideo");
        listener.Displayed_Interstitial += (sender, e) => events.Add("Displayed_Interstitial");
        listener.Displayed_RewardedVideo += (sender, e) => events.Add("Displayed_RewardedVideo");
        listener.CloseInterstitital += (sender, e) => events.Add("CloseInterstitital " + e.WasClick);
        listener.CloseRewardedVideo += (sender, e) => events.Add("CloseRewardedVideo " + e.WasClick);

        // CLICKED falls between the two hides. The interstitial close before it reports false and
        // the rewarded close after it reports true, while USERDECLINED, a second rewarded close,
        // reports false again. So a click marks only the next close.
        foreach (var message in new[] { "LOADEDINTER", "LOADEDREWARDED", "LOADINTERFAILED", "LOADREWARDEDFAILED",
                     "DISPLAYEDINTER", "DISPLAYEDREWARDED", "HIDDENINTER", "CLICKED", "HIDDENREWARDED", "USERDECLINED" })
        {
            listener.onAppLovinEventReceived(message);
        }

        Assert.Equal(new[] { "DidCacheInterstitial", "DidCacheRewardedVideo", "FailedToLoadInterstitital",
            "FailedToLoadRewardedVideo", "Displayed_Interstitial", "Displayed_RewardedVideo", "CloseInterstitital False",
            "CloseRewardedVideo True", "CloseRewardedVideo False" }, events);
    }

    [Fact]
    public void VungleClosesTheAdTypeShownLastAndPassesPauseOn()
    {
        Engine.Run(1);
        var provider = Provider("Vungle");
        var closed = new List<string>();
        // StateMassage is read inside the handler, so it records the message set at that close.
        provider.CloseAd += (sender, e) => closed.Add(provider.StateMassage);
        Engine.Click("Vungle/ShowRewardedVideo");
        Engine.Run(0.5f);
        Engine.Click("Vungle/ShowInterstitial");
        Engine.Run(0.5f);
        Assert.Equal(new[] { "Vungle: OnCloseRewardedVideo", "Vungle: OnCloseInterstitial" }, closed);

        // The Vungle SDK raises onLogEvent only while logging is on, so these messages also show
        // that the provider enabled it.
        provider.OnApplicationPause(true);
        Assert.Equal("Vungle: LogEvent onPause", provider.StateMassage);
        provider.OnApplicationPause(false);
        Assert.Equal("Vungle: LogEvent onResume", provider.StateMassage);
    }

    [Fact]
    public void TapjoyRetriesConnectThenCollectsInitialRewardAndOfferWallCurrency()
    {
        // Crediting before start puts 70 in the balance that the connect collects as the initial
        // reward.
        Tapjoy.Credit(70);
        // The connect in the first second fails, and the retry lands between the checks at 59 s
        // and 62 s.
        AdUnit.Fails = true;
        Engine.Run(1);
        AdUnit.Fails = false;
        var tapjoy = (TapJoyManager)Provider("TapJoy");
        var initialized = 0;
        // The handler is added after the failed connect, so the count of 1 is the retry's success
        // alone.
        tapjoy.Initialized += (sender, e) => initialized++;
        RunTo(59);
        Assert.False(tapjoy.IsInitialized);
        RunTo(62);
        Assert.Equal(1, initialized);
        Assert.Equal(70, tapjoy.InitialReward);

        var rewards = new List<int>();
        tapjoy.CloseOfferWall += (sender, e) => rewards.Add(e.RewardCoins);
        Assert.True(tapjoy.CanShowOfferWall());
        // The 30 credited here come back in the first offer wall close; the second close finds
        // nothing new and gives 0.
        Tapjoy.Credit(30);
        Engine.Click("TapJoy/ShowOfferWall");
        Engine.Run(0.5f);
        Assert.True(tapjoy.CanShowOfferWall());
        Engine.Click("TapJoy/ShowOfferWall");
        Engine.Run(0.5f);
        Assert.Equal(new[] { 30, 0 }, rewards);
        Assert.Throws<NotSupportedException>(() => tapjoy.ShowInterstitial());
    }

    [Fact]
    public void TimeFilterAllowsOneAdPerIntervalAcrossNetworks()
    {
        Engine.Run(1);
        var timer = new CooldownTimer(1);
        // One timer fills both slots and is shared by all three wrappers, so an interstitial shown
        // on one network blocks a rewarded video on another.
        var chartboost = new AdProviderWithTimeFilter(Provider("ChartBoost"), timer, timer);
        var vungle = new AdProviderWithTimeFilter(Provider("Vungle"), timer, timer);
        var tapjoy = new AdProviderWithTimeFilter(Provider("TapJoy"), timer, timer);
        chartboost.ShowInterstitial();
        // With the show at 1 s, both are refused at 31 s and allowed at 62 s, so the interval ends
        // between 30 s and 61 s after the show; the offer wall is not held back.
        Engine.Run(30);
        Assert.False(vungle.CanShowRewardedVideo());
        Assert.False(chartboost.CanShowInterstitial());
        Assert.True(tapjoy.CanShowOfferWall());
        Engine.Run(31);
        Assert.True(vungle.CanShowRewardedVideo());
        Assert.True(chartboost.CanShowInterstitial());
    }

    [Fact]
    public void ViewInitializesItsProviderWiresButtonsAndMirrorsState()
    {
        // Without an app id, Vungle.init throws ArgumentException, and the view shows its message
        // in the state label.
        Configuration.Instance.vungleId = null;
        Engine.Run(0.5f);
        Assert.Equal("Vungle: no app id", Label("Vungle", "stateLabel"));
        Assert.Equal("ChartBoost", Label("ChartBoost", "typeLabel"));
        Assert.True(Engine.Click("UnityAds/CanShowRewardedVideo"));
        // One frame lets the pressed button's result reach the label.
        Engine.Step();
        Assert.Equal("UnityAds: CanShowRewardedVideo True", Label("UnityAds", "stateLabel"));
    }
}
