/*
 * Adapts the Vungle SDK to the ad provider interface for interstitials and rewarded videos; the
 * offer wall is unsupported. Initialize starts the SDK with the configured id, subscribes to its
 * events and builds one option set per ad kind. Showing an ad pauses sound, blocks quitting on
 * pause and records the kind. The SDK's finish event then restores sound, raises CloseAd with the
 * click flag and re-enables quitting. Log messages go to the shared logger and are kept as
 * StateMassage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Offers
{
    public class VungleManager : IAdProvider
    {
        public event EventHandler<AdClosedEventArgs> CloseAd;
        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;
        public event EventHandler AdStarted;

        private enum AdTypes { Interstitial, RewardedVideo }

        /// <summary>
        /// The finish event does not say which kind of ad played, so the last kind shown here
        /// decides which close handler runs.
        /// </summary>
        private AdTypes lastAdType;
        private Dictionary<string, object> optionsInterstitial;
        private Dictionary<string, object> optionsRewardedVideo;

        public void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                Vungle.onPause();
            }
            else
            {
                Vungle.onResume();
            }
        }

        /// <summary>
        /// WasClick copies whether the call to action was clicked; both branches raise the same
        /// CloseAd event with it.
        /// </summary>
        private void Vungle_OnAdFinishedEvent(AdFinishedEventArgs e)
        {
            var eventArgs = new AdClosedEventArgs
            {
                WasClick = e.WasCallToActionClicked
            };

            switch (lastAdType)
            {
                case AdTypes.Interstitial:
                {
                    OnCloseInterstitial(eventArgs);
                }
                    break;
                case AdTypes.RewardedVideo:
                {
                    OnCloseRewardedVideo(eventArgs);
                }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Runs after the close handlers so quitting on pause becomes possible again once the
            // ad has ended.
            ApplicationManager.CanQuitOnPause = true;
        }

        public bool IsSupported
        {
            // Supported only when a Vungle id is configured; null or empty means unsupported.
            get { return !String.IsNullOrEmpty(Configuration.Instance.vungleId); }
        }

        /// <summary>
        /// Both availability checks ask the same SDK call, so interstitial and rewarded
        /// availability are always equal here.
        /// </summary>
        public bool CanShowInterstitial()
        {
            var result = Vungle.isAdvertAvailable();
            LogMessage(string.Format("Vungle: CanShowInterstitial {0}", result));
            return result;
        }

        public bool CanShowRewardedVideo()
        {
            var result = Vungle.isAdvertAvailable();
            LogMessage(string.Format("Vungle: CanShowRewardedVideo {0}", result));
            return result;
        }

        /// <summary>
        /// Must run before showing any ad, since the option dictionaries stay null until this
        /// point. The same id is passed in all three id slots of Vungle.init.
        /// </summary>
        public void Initialize()
        {
            var appId = Configuration.Instance.vungleId;
            Vungle.init(appId, appId, appId);
            Vungle.setLogEnable(true);
            Vungle.onAdFinishedEvent += Vungle_OnAdFinishedEvent;
            Vungle.adPlayableEvent += Vungle_AdPlayableEvent;
            Vungle.onLogEvent += Vungle_OnLogEvent;
            Vungle.onAdStartedEvent += Vungle_OnAdStartedEvent;

            optionsInterstitial = GetAdOptions(false);
            optionsRewardedVideo = GetAdOptions(true);
        }

        void Vungle_OnAdStartedEvent()
        {
            LogMessage("Vungle: AdStarted");
            OnAdStarted();
        }

        /// <summary>
        /// Ads differ only in the incentivized flag, true for rewarded video; both are locked to
        /// portrait.
        /// </summary>
        private Dictionary<string, object> GetAdOptions(bool rewarded)
        {
            var options = new Dictionary<string, object>();
            options["incentivized"] = rewarded;
            options["orientation"] = VungleAdOrientation.Portrait;

            return options;
        }

        public void Vungle_AdPlayableEvent(bool playable)
        {
            LogMessage(string.Format("Vungle: AdPlayable {0}", playable));
        }

        private void Vungle_OnLogEvent(string mesage)
        {
            LogMessage(string.Format("Vungle: LogEvent {0}", mesage));
        }

        /// <summary>
        /// Quitting on pause stays blocked until the finish event sets it back to true.
        /// </summary>
        public void ShowInterstitial()
        {
            AudioManager.PauseSound();
            Vungle.playAdWithOptions(optionsInterstitial);
            lastAdType = AdTypes.Interstitial;
            ApplicationManager.CanQuitOnPause = false;
            LogMessage("Vungle: ShowInterstitial");
        }

        public void ShowRewardedVideo()
        {
            AudioManager.PauseSound();
            Vungle.playAdWithOptions(optionsRewardedVideo);
            lastAdType = AdTypes.RewardedVideo;
            ApplicationManager.CanQuitOnPause = false;
            LogMessage("Vungle: ShowRewardedVideo");
        }

        public string StateMassage { get; private set; }

        public bool CanShowOfferWall()
        {
            return false;
        }

        public void ShowOfferWall()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Differs from OnCloseRewardedVideo only in its log text; both restore sound before
        /// notifying listeners.
        /// </summary>
        protected void OnCloseInterstitial(AdClosedEventArgs e)
        {
            AudioManager.RestoreSound();
            LogMessage("Vungle: OnCloseInterstitial");
            var handler = CloseAd;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnCloseRewardedVideo(AdClosedEventArgs e)
        {
            AudioManager.RestoreSound();
            LogMessage("Vungle: OnCloseRewardedVideo");
            var handler = CloseAd;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The latest message also becomes StateMassage, so StateMassage reflects the most recent
        /// SDK event.
        /// </summary>
        private void LogMessage(string message)
        {
            StateMassage = message;
            Logger.Log(message, "AD_PLUGINS");
        }

        private void OnAdStarted()
        {
            if (AdStarted != null)
            {
                AdStarted(this, EventArgs.Empty);
            }
        }
    }
}
