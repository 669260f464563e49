// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Configuration
{
    public static Configuration Instance { get; }
    public string bundleIdentifier;
    public string applicationNameForDialogs;
    public string applicationVersion;
    public int gameConfigVersion;
    public string configServer;
    public string appNextFullscreenVideoPlacementId;
    public string appNextInterstitialPlacementId;
    public string appNextRewardedVideoPlacementId;
    public string applovinSdkKey;
    public string vungleId;
    public string unityAdsGameId;
    public AndroidPlatform androidPlatform;
}
