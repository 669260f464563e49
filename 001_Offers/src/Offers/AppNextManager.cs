/*
 * Wraps the AppNext SDK's interstitial, fullscreen video and rewarded video behind IAdProvider.
 * Initialize creates and loads the three ads and hooks up their callbacks, and the Can and Show
 * methods then query and display them. One click flag is set by any click callback, and the close
 * callback reports it and clears it. Showing pauses sound and blocks quitting on pause, and each
 * close callback undoes both and loads the next ad. Load errors start a coroutine on the supplied
 * MonoBehaviour that waits for connectivity or a fixed delay and then loads again.
 */
using System;
using System.Collections;
using appnext;
using UnityEngine;
namespace Offers
{
    public class AppNextManager : IAdProvider
    {
        /// <summary>
        /// Seconds to wait before retrying a failed load while the device is online; 180 s is three
        /// minutes.
        /// </summary>
        private const float RELOAD_TIME = 180f;
        /// <summary>
        /// Used only to host the reload coroutines, because this class is not a MonoBehaviour.
        /// </summary>
        private readonly MonoBehaviour contextBehaviour;
        public AppNextManager(MonoBehaviour contextBehaviour)
        {
            this.contextBehaviour = contextBehaviour;
        }

        public event EventHandler<AdClosedEventArgs> CloseAd;
        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;
        public event EventHandler AdStarted;

        /// <summary>
        /// True only when all three placement IDs in the configuration are non-empty; one missing
        /// ID disables the provider.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                Configuration configuration = Configuration.Instance;
                return !string.IsNullOrEmpty(configuration.appNextFullscreenVideoPlacementId)
                       && !string.IsNullOrEmpty(configuration.appNextInterstitialPlacementId)
                       && !string.IsNullOrEmpty(configuration.appNextRewardedVideoPlacementId);
            }
        }

        /// <summary>
        /// Holds the last message passed to LogMessage, so it reflects the most recent query or SDK
        /// callback.
        /// </summary>
        public string StateMassage { get; private set; }

        /// <summary>
        /// The three ad objects stay null until Initialize runs, so any Can or Show call before
        /// that throws a NullReferenceException.
        /// </summary>
        private RewardedVideo rewardedVideo;
        private Interstitial interstitial;
        private FullscreenVideo fullscreenVideo;
        /// <summary>
        /// Shared by all three ad types: any click callback sets it, and every close handler
        /// reports it and then clears it. Starting a show does not clear it.
        /// </summary>
        private bool wasClick;

        /// <summary>
        /// Returns true if either the interstitial or the fullscreen video is loaded, which matches
        /// ShowInterstitial being able to play either one. All three results are logged, so
        /// StateMassage ends on the combined result.
        /// </summary>
        public bool CanShowInterstitial()
        {
            bool resultInterstitial = interstitial.isAdLoaded();
            bool resultfullscreenVideo = fullscreenVideo.isAdLoaded();
            LogMessage(string.Format("AppNext: resultInterstitial {0}", resultInterstitial));
            LogMessage(string.Format("AppNext: resultfullscreenVideo {0}", resultfullscreenVideo));
            bool result = resultInterstitial || resultfullscreenVideo;
            LogMessage(string.Format("AppNext: CanShowInterstitial {0}", result));
            return result;
        }

        public bool CanShowOfferWall()
        {
            return false;
        }

        public bool CanShowRewardedVideo()
        {
            bool result = rewardedVideo.isAdLoaded();
            LogMessage(string.Format("AppNext: CanShowRewardedVideo {0}", result));
            return result;
        }

        /// <summary>
        /// Creates each ad from its configured placement ID, starts its first load and then
        /// attaches the callbacks. It must run before any Can or Show call.
        /// </summary>
        public void Initialize()
        {
            Configuration configuration = Configuration.Instance;

            // Interstitial
            interstitial = new Interstitial(configuration.appNextInterstitialPlacementId);
            interstitial.loadAd();

            // FullscreenVideo
            fullscreenVideo = new FullscreenVideo(configuration.appNextFullscreenVideoPlacementId);
            fullscreenVideo.loadAd();

            // RewardedVideo
            rewardedVideo = new RewardedVideo(configuration.appNextRewardedVideoPlacementId);
            rewardedVideo.loadAd();

            // SetCallback
            interstitial.onAdClosedDelegate += Interstitial_OnAdClosed;
            interstitial.onAdLoadedDelegate += Interstitial_OnAdLoaded;
            interstitial.onAdClickedDelegate += Interstitial_OnAdClicked;
            interstitial.onAdErrorDelegate += Interstitial_OnAdError;
            interstitial.onAdOpenedDelegate += Interstitial_OnAdOpenedDelegate;

            rewardedVideo.onAdClosedDelegate += RewardedVideo_OnAdClosed;
            rewardedVideo.onAdLoadedDelegate += RewardedVideo_OnAdLoaded;
            rewardedVideo.onAdClickedDelegate += RewardedVideo_OnAdClicked;
            rewardedVideo.onAdErrorDelegate += RewardedVideo_OnAdError;
            rewardedVideo.onAdOpenedDelegate += RewardedVideo_OnAdOpenedDelegate;

            fullscreenVideo.onAdClosedDelegate += FullscreenVideo_OnAdClosed;
            fullscreenVideo.onAdLoadedDelegate += FullscreenVideo_OnAdLoaded;
            fullscreenVideo.onAdClickedDelegate += FullscreenVideo_OnAdClicked;
            fullscreenVideo.onAdErrorDelegate += FullscreenVideo_OnAdError;
            fullscreenVideo.onAdOpenedDelegate += FullscreenVideo_OnAdOpenedDelegate;
        }

        /// <summary>
        /// All three opened callbacks raise the same AdStarted event, so subscribers cannot tell
        /// which ad type began.
        /// </summary>
        private void FullscreenVideo_OnAdOpenedDelegate(Ad ad)
        {
            LogMessage("Appnext: FullscreenVideo_OnAdOpenedDelegate ");
            OnAdStarted();
        }

        private void RewardedVideo_OnAdOpenedDelegate(Ad ad)
        {
            LogMessage("Appnext: RewardedVideo_OnAdOpenedDelegate ");
            OnAdStarted();
        }

        private void Interstitial_OnAdOpenedDelegate(Ad ad)
        {
            LogMessage("Appnext: Interstitial_OnAdOpenedDelegate ");
            OnAdStarted();
        }

        /// <summary>
        /// Does nothing; this provider takes no action on pause or resume.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
        }

        /// <summary>
        /// Prefers the fullscreen video when it is loaded and otherwise calls showAd on the
        /// interstitial without checking it. Sound and CanQuitOnPause are restored only by a close
        /// handler.
        /// </summary>
        public void ShowInterstitial()
        {
            AudioManager.PauseSound();
            ApplicationManager.CanQuitOnPause = false;
            if (fullscreenVideo.isAdLoaded())
            {
                fullscreenVideo.showAd();
            }
            else
            {
                interstitial.showAd();
            }
        }

        /// <summary>
        /// CanShowOfferWall always returns false, so callers that check it first never reach this
        /// throw.
        /// </summary>
        public void ShowOfferWall()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calls showAd without checking isAdLoaded; CanShowRewardedVideo is what reports whether
        /// the video is ready.
        /// </summary>
        public void ShowRewardedVideo()
        {
            AudioManager.PauseSound();
            ApplicationManager.CanQuitOnPause = false;
            rewardedVideo.showAd();
        }

        private void FullscreenVideo_OnAdClicked(Ad ad)
        {
            LogMessage("Appnext: FullscreenVideo_OnAdClicked ");
            wasClick = true;
        }

        /// <summary>
        /// Raises CloseAd before clearing the click flag, reloading and restoring sound, so CloseAd
        /// subscribers still see sound paused and CanQuitOnPause false.
        /// </summary>
        private void FullscreenVideo_OnAdClosed(Ad ad)
        {
            LogMessage("Appnext: FullscreenVideo_OnAdClosed ");
            OnCloseAd(new AdClosedEventArgs
            {
                WasClick = wasClick
            });
            wasClick = false;
            fullscreenVideo.loadAd();
            AudioManager.RestoreSound();
            ApplicationManager.CanQuitOnPause = true;
        }

        /// <summary>
        /// The error handler does not load the ad again itself; the reload coroutine does that
        /// later. Each error starts a separate coroutine.
        /// </summary>
        private void FullscreenVideo_OnAdError(Ad ad, string error)
        {
            LogMessage("Appnext: FullscreenVideo_OnAdError " + error);
            contextBehaviour.StartCoroutine(ReloadFullscreenVideo());
        }

        private void FullscreenVideo_OnAdLoaded(Ad ad)
        {
            LogMessage("Appnext: FullscreenVideo_OnAdLoaded ");
        }

        private void Interstitial_OnAdClicked(Ad ad)
        {
            LogMessage("Appnext: Interstitial_onAdClicked");
            wasClick = true;
        }

        private void Interstitial_OnAdClosed(Ad ad)
        {
            LogMessage("Appnext: Interstitial_onAdClosed");
            OnCloseAd(new AdClosedEventArgs
            {
                WasClick = wasClick
            });
            wasClick = false;
            interstitial.loadAd();
            AudioManager.RestoreSound();
            ApplicationManager.CanQuitOnPause = true;
        }

        private void Interstitial_OnAdError(Ad ad, string error)
        {
            LogMessage("Appnext: Interstitial_onAdError " + error);
            contextBehaviour.StartCoroutine(ReloadInterstitital());
        }

        private void Interstitial_OnAdLoaded(Ad ad)
        {
            LogMessage("Appnext: Interstitial_onAdLoaded");
        }

        private void RewardedVideo_OnAdClicked(Ad ad)
        {
            LogMessage("Appnext: RewardedVideo_OnAdClicked ");
            wasClick = true;
        }

        private void RewardedVideo_OnAdClosed(Ad ad)
        {
            LogMessage("Appnext: RewardedVideo_OnAdClosed ");
            OnCloseAd(new AdClosedEventArgs
            {
                WasClick = wasClick
            });
            wasClick = false;
            rewardedVideo.loadAd();
            AudioManager.RestoreSound();
            ApplicationManager.CanQuitOnPause = true;
        }

        private void RewardedVideo_OnAdError(Ad ad, string error)
        {
            LogMessage("Appnext: RewardedVideo_OnAdError " + error);
            contextBehaviour.StartCoroutine(ReloadRewardedVideo());
        }

        private void RewardedVideo_OnAdLoaded(Ad ad)
        {
            LogMessage("Appnext: RewardedVideo_OnAdLoaded ");
        }

        private void LogMessage(string message)
        {
            StateMassage = message;
            Logger.Log(message, "AD_PLUGINS");
        }

        private void OnCloseAd(AdClosedEventArgs e)
        {
            // Copying the delegate to a local makes the null check and the call use the same
            // subscriber list, even if a handler is removed in between.
            EventHandler<AdClosedEventArgs> handler = CloseAd;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Checks reachability once, at the start. If the device is offline, it polls every frame
        /// until the network returns and then loads at once. If it is online, it waits RELOAD_TIME
        /// and loads without checking again: an error at t=0 gives a new load at about t=180 s.
        /// ReloadInterstitital and ReloadRewardedVideo follow the same pattern for their own ads.
        /// </summary>
        private IEnumerator ReloadFullscreenVideo()
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                while(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    // yield return null resumes on the next frame, so this loop makes one
                    // reachability check per frame.
                    yield return null;
                }
                fullscreenVideo.loadAd();
            }
            else
            {
                yield return new WaitForSeconds(RELOAD_TIME);
                fullscreenVideo.loadAd();
            }
        }

        private IEnumerator ReloadInterstitital()
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                while(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return null;
                }
                interstitial.loadAd();
            }
            else
            {
                yield return new WaitForSeconds(RELOAD_TIME);
                interstitial.loadAd();
            }
        }

        private IEnumerator ReloadRewardedVideo()
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                while(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return null;
                }
                rewardedVideo.loadAd();
            }
            else
            {
                yield return new WaitForSeconds(RELOAD_TIME);
                rewardedVideo.loadAd();
            }
        }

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
