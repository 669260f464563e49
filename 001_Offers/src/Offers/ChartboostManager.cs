/*
 * Runs Chartboost interstitials and rewarded videos as an IAdProvider, using the SDK's static
 * calls and events. Initialize creates the Chartboost object and subscribes to the static events.
 * Once the SDK reports it is initialized, auto-caching is turned off and one ad of each kind is
 * cached at the default location. With auto-caching off, this class requests every new ad itself:
 * after each close and, through coroutines on the Chartboost object, after each failed load. A
 * shared click flag is cleared when a show starts, set by click events and reported in CloseAd.
 */
using System;
using System.Collections;

using ChartboostSDK;

using UnityEngine;

namespace Offers
{
    public class ChartboostManager : IAdProvider
    {
        private const float FIRST_RELOAD_TIME = 1f; // сек.

        /// <summary>
        /// Used as a count, not a duration: the number of 1 s retries allowed per ad type before
        /// every later retry waits ORDINARY_RELOAD_TIME.
        /// </summary>
        private const int MAX_RELOAD_TIME = 30;

        private const float ORDINARY_RELOAD_TIME = 120f; // сек.

        /// <summary>
        /// Returned by Chartboost.Create and used to host the reload coroutines; it stays null
        /// until Initialize runs.
        /// </summary>
        private Chartboost listener;

        private bool wasClick;

        /// <summary>
        /// Count the fast retries used so far. They only grow and are never reset, so the limit
        /// covers the whole life of this object, not one run of failures.
        /// </summary>
        private int wasInterstitialReload;

        private int wasRewardedReload;

        public event EventHandler<AdClosedEventArgs> CloseAd;

        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;

        public event EventHandler AdStarted;

        /// <summary>
        /// Reads the app ID and secret for the configured Android platform, and both must be
        /// non-empty. For a platform other than Amazon or Google, GetAppId throws
        /// ArgumentOutOfRangeException, so this getter throws instead of returning false.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                string appId = GetAppId();
                string appSecret = GetAppSecret();
                return !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(appSecret);
            }
        }

        public string StateMassage { get; private set; }

        public bool CanShowInterstitial()
        {
            var result = Chartboost.hasInterstitial(CBLocation.Default);
            LogMessage(string.Format("Chartboost: hasInterstitial {0}", result));
            return result;
        }

        /// <summary>
        /// Offer walls are not offered here; ShowOfferWall throws NotSupportedException.
        /// </summary>
        public bool CanShowOfferWall()
        {
            return false;
        }

        public bool CanShowRewardedVideo()
        {
            var result = Chartboost.hasRewardedVideo(CBLocation.Default);
            LogMessage(string.Format("Chartboost: hasRewardedVideo {0}", result));
            return result;
        }

        public void Initialize()
        {
            CreateListener();

            Chartboost.didClickRewardedVideo += Chartboost_DidClickRewardedVideo;
            Chartboost.didCloseRewardedVideo += Chartboost_DidCloseRewardedVideo;
            Chartboost.didCacheRewardedVideo += Chartboost_DidCacheRewardedVideo;
            Chartboost.didFailToLoadRewardedVideo += Chartboost_DidFailToLoadRewardedVideo;
            
            Chartboost.didClickInterstitial += Chartboost_DidClickInterstitial;
            Chartboost.didCloseInterstitial += Chartboost_DidCloseInterstitial;
            Chartboost.didCacheInterstitial += Chartboost_DidCacheInterstitial;
            Chartboost.didFailToLoadInterstitial += Chartboost_DidFailToLoadInterstitial;

            Chartboost.willDisplayVideo += Chartboost_willDisplayVideo;
            
            // Caching starts only once the SDK is initialized: directly if it already is,
            // otherwise from the didInitialize handler.
            if(!Chartboost.isInitialized())
            {
                Chartboost.didInitialize += Chartboost_DidInitialize;
            }
            else
            {
                InitializeNativeComponent();
            }
        }

        private void Chartboost_willDisplayVideo(CBLocation obj)
        {
            LogMessage("Chartboost: Chartboost_willDisplayVideo");
            OnAdStarted();
        }

        public void OnApplicationPause(bool pauseStatus)
        {
        }

        public void ShowInterstitial()
        {
            // Clearing the click flag before showing keeps a click on an earlier ad from being
            // reported for this one.
            Reset();
            ApplicationManager.CanQuitOnPause = false;
            AudioManager.PauseSound();
            Chartboost.showInterstitial(CBLocation.Default);
            LogMessage("Chartboost: ShowInterstitial");
            // For interstitials, AdStarted is raised right after the show request; for rewarded
            // videos, it comes only from willDisplayVideo.
            OnAdStarted();
        }

        public void ShowOfferWall()
        {
            throw new NotSupportedException();
        }

        public void ShowRewardedVideo()
        {
            Reset();
            ApplicationManager.CanQuitOnPause = false;
            AudioManager.PauseSound();
            Chartboost.showRewardedVideo(CBLocation.Default);
            LogMessage("Chartboost: ShowRewardedVideo");
        }

        private void Reset()
        {
            wasClick = false;
        }

        private void Chartboost_DidCacheInterstitial(CBLocation cbLocation)
        {
            LogMessage("Chartboost: DidCacheInterstitial");
            
        }

        private void Chartboost_DidCacheRewardedVideo(CBLocation cbLocation)
        {
            LogMessage("Chartboost: DidCacheRewardedVideo");
        }

        /// <summary>
        /// A click is only noted; the later didClose reports the close with it and requests another
        /// cache.
        /// </summary>
        private void Chartboost_DidClickInterstitial(CBLocation obj)
        {
            LogMessage("Chartboost: DidClickInterstitial");
            wasClick = true;
        }

        private void Chartboost_DidClickRewardedVideo(CBLocation obj)
        {
            LogMessage("Chartboost: DidClickRewardedVideo");
            wasClick = true;
        }

        private void Chartboost_DidCloseInterstitial(CBLocation obj)
        {
            LogMessage("Chartboost: DidCloseInterstitial");
            CloseInterstitial(wasClick);
        }

        private void Chartboost_DidCloseRewardedVideo(CBLocation obj)
        {
            LogMessage("Chartboost: DidCloseRewardedVideo");
            CloseRewarded(wasClick);
        }

        private void Chartboost_DidFailToLoadInterstitial(CBLocation cbLocation, CBImpressionError cbImpressionError)
        {
            LogMessage(string.Format("Chartboost: DidFailToLoadInterstitial {0}", cbImpressionError));
            // Each failure starts a new coroutine on the Chartboost object.
            listener.StartCoroutine(ReloadInterstitital());
        }

        private void Chartboost_DidFailToLoadRewardedVideo(CBLocation cbLocation, CBImpressionError cbImpressionError)
        {
            LogMessage(string.Format("Chartboost: DidFailToLoadRewardedVideo {0}", cbImpressionError));
            listener.StartCoroutine(ReloadRewardedVideo());
        }

        private void Chartboost_DidInitialize(bool isInitialized)
        {
            // When initialization fails, only a log line is written; nothing is cached and no
            // retry is scheduled.
            if(isInitialized)
            {
                InitializeNativeComponent();
            }
            else
            {
                LogMessage("Chartboost: isn't initialized");
            }
        }

        /// <summary>
        /// CloseAd is raised after sound and quitting are restored but before the next interstitial
        /// is requested.
        /// </summary>
        private void CloseInterstitial(bool click)
        {
            ApplicationManager.CanQuitOnPause = true;
            AudioManager.RestoreSound();
            OnCloseAd(new AdClosedEventArgs()
            {
                WasClick = click
            });
            Chartboost.cacheInterstitial(CBLocation.Default);
        }

        private void CloseRewarded(bool click)
        {
            ApplicationManager.CanQuitOnPause = true;
            AudioManager.RestoreSound();
            OnCloseAd(new AdClosedEventArgs()
            {
                WasClick = click
            });
            Chartboost.cacheRewardedVideo(CBLocation.Default);

        }

        private void CreateListener()
        {
            LogMessage("Chartboost: CreateListener");
            listener = Chartboost.Create();
        }

        /// <summary>
        /// Only Amazon and Google are mapped; any other platform value throws.
        /// </summary>
        private string GetAppId()
        {
            Configuration configuration = Configuration.Instance;
            switch(configuration.androidPlatform)
            {
                case AndroidPlatform.Amazon:
                    return CBSettings.getAmazonAppId();
                case AndroidPlatform.Google:
                    return CBSettings.getAndroidAppId();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string GetAppSecret()
        {
            Configuration configuration = Configuration.Instance;
            switch(configuration.androidPlatform)
            {
                case AndroidPlatform.Amazon:
                    return CBSettings.getAmazonAppSecret();
                case AndroidPlatform.Google:
                    return CBSettings.getAndroidAppSecret();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void InitializeNativeComponent()
        {
            LogMessage("Chartboost: Initialized");
            // With auto-caching off, ads are cached only by the explicit cacheInterstitial and
            // cacheRewardedVideo calls in this class.
            Chartboost.setAutoCacheAds(false);
            Chartboost.cacheRewardedVideo(CBLocation.Default);
            Chartboost.cacheInterstitial(CBLocation.Default);
        }

        /// <summary>
        /// Each message is logged to AD_PLUGINS and kept as StateMassage.
        /// </summary>
        private void LogMessage(string message)
        {
            StateMassage = message;
            Logger.Log(message, "AD_PLUGINS");
        }

        private void OnCloseAd(AdClosedEventArgs e)
        {
            EventHandler<AdClosedEventArgs> handler = CloseAd;
            if(handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// If the device is offline at the start, it polls each frame and caches as soon as the
        /// network returns, without touching the counter. If it is online, the first 30 calls wait
        /// 1 s and later calls wait 120 s. With wasInterstitialReload at 29, the check passes, the
        /// count becomes 30 and the wait is 1 s. The next online failure finds 30, which is not
        /// below the limit, and waits 120 s.
        /// </summary>
        private IEnumerator ReloadInterstitital()
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                while(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return null;
                }
                Chartboost.cacheInterstitial(CBLocation.Default);
            }
            else
            {
                float reloadTime;
                if(wasInterstitialReload < MAX_RELOAD_TIME)
                {
                    wasInterstitialReload++;
                    reloadTime = FIRST_RELOAD_TIME;
                }
                else
                {
                    reloadTime = ORDINARY_RELOAD_TIME;
                }

                yield return new WaitForSeconds(reloadTime);
            
                Chartboost.cacheInterstitial(CBLocation.Default);
            }
        }

        /// <summary>
        /// Same schedule as ReloadInterstitital but with its own counter, so interstitial failures
        /// do not use up the rewarded video's fast retries.
        /// </summary>
        private IEnumerator ReloadRewardedVideo()
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                while(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return null;
                }
                LogMessage("Chartboost: ReloadRewardedVideo after  NetworkReachability.NotReachable");
                Chartboost.cacheRewardedVideo(CBLocation.Default);
            }
            else
            {
                float reloadTime;
                if(wasRewardedReload < MAX_RELOAD_TIME)
                {
                    // Logs the count before incrementing it, so the first fast retry logs 0.
                    LogMessage("Chartboost: RewardedVideo first time" + wasRewardedReload);
                    wasRewardedReload++;
                    reloadTime = FIRST_RELOAD_TIME;
                }
                else
                {
                    LogMessage("Chartboost: RewardedVideo ordinary mode");
                    reloadTime = ORDINARY_RELOAD_TIME;
                }
                yield return new WaitForSeconds(reloadTime);
                LogMessage("Chartboost: ReloadRewardedVideo");

                Chartboost.cacheRewardedVideo(CBLocation.Default);
            }

        }

        /// <summary>
        /// Raised from ShowInterstitial and from willDisplayVideo. The delegate is copied to a
        /// local so the null check and the call see the same subscribers.
        /// </summary>
        private void OnAdStarted()
        {
            EventHandler handler = AdStarted;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
