// Stand-in for the Chartboost SDK: Create() makes the SDK's object and initializes it on the next frame; an
// interstitial and a rewarded video at the default location cache, show and close through AdUnit, answering
// through the static events. CBSettings holds the app ids and secrets as settings.
using System;
using AdNetworks;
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

        private static Chartboost instance;
        private static bool initialized;
        private static bool autoCacheAds;
        private static AdUnit interstitial;
        private static AdUnit rewardedVideo;

        static Chartboost()
        {
            Engine.OnReset(Reset);
            Reset();
        }

        private static void Reset()
        {
            didClickRewardedVideo = null;
            didCloseRewardedVideo = null;
            didCacheRewardedVideo = null;
            didFailToLoadRewardedVideo = null;
            didClickInterstitial = null;
            didCloseInterstitial = null;
            didCacheInterstitial = null;
            didFailToLoadInterstitial = null;
            willDisplayVideo = null;
            didInitialize = null;
            instance = null;
            initialized = false;
            autoCacheAds = true;

            interstitial = new AdUnit();
            interstitial.Loaded += () => Raise(didCacheInterstitial);
            interstitial.LoadFailed += error => Raise(didFailToLoadInterstitial);
            interstitial.Closed += click => Closed(interstitial, click, didClickInterstitial, didCloseInterstitial);

            rewardedVideo = new AdUnit();
            rewardedVideo.Loaded += () => Raise(didCacheRewardedVideo);
            rewardedVideo.LoadFailed += error => Raise(didFailToLoadRewardedVideo);
            rewardedVideo.Displayed += () => Raise(willDisplayVideo);
            rewardedVideo.Closed += click => Closed(rewardedVideo, click, didClickRewardedVideo, didCloseRewardedVideo);
        }

        public static Chartboost Create()
        {
            if (instance == null)
            {
                var obj = new GameObject { name = "Chartboost" };
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<Chartboost>();
                AdUnit.Later(() =>
                {
                    initialized = true;
                    if (didInitialize != null) didInitialize(true);
                });
            }
            return instance;
        }

        public static bool isInitialized()
        {
            return initialized;
        }

        /// <summary>
        /// The location is ignored here and by the other show and cache calls, so every location
        /// shares one interstitial and one rewarded video, unlike Chartboost, which caches per
        /// location.
        /// </summary>
        public static bool hasInterstitial(CBLocation location)
        {
            return interstitial.IsLoaded;
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideo.IsLoaded;
        }

        public static void showInterstitial(CBLocation location)
        {
            interstitial.Show();
        }

        public static void showRewardedVideo(CBLocation location)
        {
            rewardedVideo.Show();
        }

        public static void cacheInterstitial(CBLocation location)
        {
            interstitial.Load();
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideo.Load();
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            Chartboost.autoCacheAds = autoCacheAds;
        }

        private static void Closed(AdUnit unit, bool click, Action<CBLocation> didClick, Action<CBLocation> didClose)
        {
            if (click)
            {
                Raise(didClick);
            }
            Raise(didClose);
            if (autoCacheAds)
            {
                unit.Load();
            }
        }

        private static void Raise(Action<CBLocation> handler)
        {
            if (handler != null) handler(CBLocation.Default);
        }

        private static void Raise(Action<CBLocation, CBImpressionError> handler)
        {
            // Every load failure reports NoAdFound in this stub, whatever the cause, while
            // Chartboost reports the error that occurred.
            if (handler != null) handler(CBLocation.Default, CBImpressionError.NoAdFound);
        }
    }

    public class CBLocation
    {
        /// <summary>
        /// Default is the only location in this stub, while Chartboost names many more.
        /// </summary>
        public static readonly CBLocation Default = new CBLocation();
    }

    public enum CBImpressionError
    {
        NoAdFound
    }

    // The SDK's settings asset: the app ids and signatures of the Chartboost dashboard, set by the project.
    public class CBSettings
    {
        public static string amazonAppId;
        public static string amazonAppSecret;
        public static string androidAppId;
        public static string androidAppSecret;

        public static string getAmazonAppId() { return amazonAppId; }
        public static string getAndroidAppId() { return androidAppId; }
        public static string getAmazonAppSecret() { return amazonAppSecret; }
        public static string getAndroidAppSecret() { return androidAppSecret; }
    }
}
