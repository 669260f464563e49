// Stand-in for the AppLovin SDK: an interstitial and a rewarded (incentivized) interstitial load and show through
// AdUnit; the SDK reports as the native one does, by GameObject.Find(listener).SendMessage("onAppLovinEventReceived",
// "LOADEDINTER") and the like.
using AdNetworks;
using UnityEngine;

public static class AppLovin
{
    private static string listenerName;
    private static AdUnit interstitial;
    private static AdUnit rewardedInterstitial;

    static AppLovin()
    {
        Engine.OnReset(Reset);
        Reset();
    }

    private static void Reset()
    {
        listenerName = null;
        interstitial = CreateUnit("INTER");
        rewardedInterstitial = CreateUnit("REWARDED");
    }

    private static AdUnit CreateUnit(string kind)
    {
        var unit = new AdUnit();
        unit.Loaded += () => Send("LOADED" + kind);
        unit.LoadFailed += error => Send("LOAD" + kind + "FAILED");
        unit.Displayed += () => Send("DISPLAYED" + kind);
        unit.Closed += click =>
        {
            if (click)
            {
                Send("CLICKED");
            }
            Send("HIDDEN" + kind);
        };
        return unit;
    }

    private static void Send(string message)
    {
        var listener = GameObject.Find(listenerName);
        if (listener != null)
        {
            listener.SendMessage("onAppLovinEventReceived", message);
        }
    }

    // The key is what the native SDK sends to its servers; nothing here checks it.
    public static void SetSdkKey(string sdkKey) { }
    public static void InitializeSdk() { }

    public static void SetUnityAdListener(string gameObjectToNotify)
    {
        listenerName = gameObjectToNotify;
    }

    public static void PreloadInterstitial()
    {
        interstitial.Load();
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitial.IsLoaded;
    }

    public static void ShowInterstitial()
    {
        interstitial.Show();
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedInterstitial.Load();
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedInterstitial.IsLoaded;
    }

    public static void ShowRewardedInterstitial()
    {
        rewardedInterstitial.Show();
    }
}
