// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ChartboostSDK
{
    public class Chartboost : MonoBehaviour
    {
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> willDisplayVideo;
        public static event Action<bool> didInitialize;
        public static Chartboost Create() { throw new System.NotImplementedException(); }
        public static bool isInitialized() { throw new System.NotImplementedException(); }
        public static bool hasInterstitial(CBLocation location) { throw new System.NotImplementedException(); }
        public static bool hasRewardedVideo(CBLocation location) { throw new System.NotImplementedException(); }
        public static void showInterstitial(CBLocation location) { }
        public static void showRewardedVideo(CBLocation location) { }
        public static void cacheInterstitial(CBLocation location) { }
        public static void cacheRewardedVideo(CBLocation location) { }
        public static void setAutoCacheAds(bool autoCacheAds) { }
    }
}
