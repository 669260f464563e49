// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class AppLovin
{
    public static void SetSdkKey(string sdkKey) { }
    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectToNotify) { }
    public static void PreloadInterstitial() { }
    public static bool HasPreloadedInterstitial() { throw new System.NotImplementedException(); }
    public static void ShowInterstitial() { }
    public static void LoadRewardedInterstitial() { }
    public static bool IsIncentInterstitialReady() { throw new System.NotImplementedException(); }
    public static void ShowRewardedInterstitial() { }
}
