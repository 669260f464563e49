// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Vungle
{
    public static void init(string androidAppId, string iosAppId, string winAppId) { }
    public static void setLogEnable(bool enable) { }
    public static bool isAdvertAvailable() { throw new System.NotImplementedException(); }
    public static void playAdWithOptions(Dictionary<string, object> options) { }
    public static void onPause() { }
    public static void onResume() { }
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;
    public static event Action<string> onLogEvent;
    public static event Action onAdStartedEvent;
}
