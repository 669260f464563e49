// Stand-in for the Vungle SDK: init loads one ad through AdUnit (adPlayableEvent tells when it can play), loads
// the next after each one finishes and loads again when the network is back; playAdWithOptions raises
// onAdStartedEvent, then onAdFinishedEvent once the ad has played. With logging enabled the SDK reports what it does
// through onLogEvent.
using System;
using System.Collections.Generic;
using AdNetworks;
using UnityEngine;

public static class Vungle
{
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;
    public static event Action<string> onLogEvent;
    public static event Action onAdStartedEvent;

    private static bool logEnable;
    private static AdUnit advert;

    static Vungle()
    {
        Engine.OnReset(Reset);
        Reset();
    }

    private static void Reset()
    {
        onAdFinishedEvent = null;
        adPlayableEvent = null;
        onLogEvent = null;
        onAdStartedEvent = null;
        logEnable = false;
        advert = new AdUnit { ReloadsWhenOnline = true };
        advert.Loaded += () => Playable(true);
        advert.LoadFailed += error => Playable(false);
        advert.Displayed += () =>
        {
            if (onAdStartedEvent != null) onAdStartedEvent();
        };
        advert.Closed += click =>
        {
            if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs(click));
            advert.Load();
        };
    }

    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        if (string.IsNullOrEmpty(androidAppId))
        {
            throw new ArgumentException("Vungle: no app id");
        }
        advert.Load();
    }

    public static void setLogEnable(bool enable)
    {
        logEnable = enable;
    }

    public static bool isAdvertAvailable()
    {
        return advert.IsLoaded;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Log("play incentivized " + options["incentivized"]);
        advert.Show();
    }

    public static void onPause()
    {
        Log("onPause");
    }

    public static void onResume()
    {
        Log("onResume");
    }

    private static void Playable(bool playable)
    {
        if (adPlayableEvent != null) adPlayableEvent(playable);
    }

    private static void Log(string message)
    {
        if (logEnable && onLogEvent != null) onLogEvent(message);
    }
}

public class AdFinishedEventArgs : EventArgs
{
    public AdFinishedEventArgs(bool wasCallToActionClicked)
    {
        WasCallToActionClicked = wasCallToActionClicked;
    }

    public bool WasCallToActionClicked { get; private set; }
}

public enum VungleAdOrientation
{
    Portrait
}
