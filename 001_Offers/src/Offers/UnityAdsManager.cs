/*
 * Initialize subscribes to the SDK's ready, error and finish callbacks, then starts the SDK with
 * the game id from Configuration and both placements. Showing an ad blocks quitting on pause and
 * pauses sound. The finish callback restores both and raises CloseAd with the clicked flag. Every
 * logged status line is also stored in StateMassage, which therefore holds the latest one.
 */
using System;

namespace Offers
{
    /// <summary>
    /// Adapter for the Unity Ads SDK. The SDK loads both placements itself after Initialize and
    /// again after each show, so this class only reports what it hears.
    /// </summary>
    public class UnityAdsManager : IAdProvider
    {
        /// <summary>
        /// The placement ids are passed to the SDK at Initialize, then used by the readiness checks
        /// and by Show.
        /// </summary>
        private const string INTERSTITIAL_PLACEMENT = "video";

        private const string REWARDED_VIDEO_PLACEMENT = "rewardedVideo";

        public event EventHandler<AdClosedEventArgs> CloseAd;

        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;

        /// <summary>
        /// Supported only when a Unity Ads game id is configured.
        /// </summary>
        public bool IsSupported
        {
            get { return !string.IsNullOrEmpty(Configuration.Instance.unityAdsGameId); }
        }

        public string StateMassage { get; private set; }

        public bool CanShowInterstitial()
        {
            var result = UnityAds.IsReady(INTERSTITIAL_PLACEMENT);
            LogMessage(string.Format("UnityAds: CanShowInterstitial {0}", result));
            return result;
        }

        public bool CanShowRewardedVideo()
        {
            var result = UnityAds.IsReady(REWARDED_VIDEO_PLACEMENT);
            LogMessage(string.Format("UnityAds: CanShowRewardedVideo {0}", result));
            return result;
        }

        public bool CanShowOfferWall()
        {
            // This provider has no offer wall, and ShowOfferWall throws, so callers must check
            // here first.
            return false;
        }

        public void Initialize()
        {
            LogMessage("UnityAds: Initialize");
            // The handlers are attached before UnityAds.Initialize so that early callbacks get
            // logged. A second Initialize call attaches them again and doubles every CloseAd.
            UnityAds.OnReady += UnityAds_OnReady;
            UnityAds.OnError += UnityAds_OnError;
            UnityAds.OnFinish += UnityAds_OnFinish;
            UnityAds.Initialize(Configuration.Instance.unityAdsGameId, INTERSTITIAL_PLACEMENT, REWARDED_VIDEO_PLACEMENT);
        }

        public void OnApplicationPause(bool pauseStatus)
        {
        }

        public void ShowInterstitial()
        {
            Show(INTERSTITIAL_PLACEMENT);
        }

        public void ShowRewardedVideo()
        {
            Show(REWARDED_VIDEO_PLACEMENT);
        }

        public void ShowOfferWall()
        {
            throw new NotSupportedException();
        }

        private void Show(string placementId)
        {
            // Quitting on pause and sound stay changed until UnityAds_OnFinish restores them. An
            // ad that never finishes leaves them changed.
            ApplicationManager.CanQuitOnPause = false;
            AudioManager.PauseSound();
            UnityAds.Show(placementId);
            LogMessage("UnityAds: Show " + placementId);
        }

        private void UnityAds_OnReady(string placementId)
        {
            LogMessage("UnityAds: OnReady " + placementId);
        }

        private void UnityAds_OnError(string placementId, string error)
        {
            LogMessage(string.Format("UnityAds: OnError {0} {1}", placementId, error));
        }

        private void UnityAds_OnFinish(string placementId, bool clicked)
        {
            LogMessage("UnityAds: OnFinish " + placementId);
            // Runs for both placements. Only the clicked flag is passed on, as WasClick.
            ApplicationManager.CanQuitOnPause = true;
            AudioManager.RestoreSound();
            OnCloseAd(new AdClosedEventArgs
            {
                WasClick = clicked
            });
        }

        private void LogMessage(string message)
        {
            StateMassage = message;
            Logger.Log(message, "AD_PLUGINS");
        }

        private void OnCloseAd(AdClosedEventArgs e)
        {
            // Copying the event to a local means a handler removed between the check and the call
            // can't cause a null invocation.
            EventHandler<AdClosedEventArgs> handler = CloseAd;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
