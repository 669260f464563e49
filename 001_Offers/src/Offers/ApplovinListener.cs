/*
 * Receives AppLovin SDK messages as plain strings through onAppLovinEventReceived and turns each
 * known message into a C# event. A CLICKED message only sets a flag, and the next HIDDENINTER or
 * HIDDENREWARDED close reports that flag. The owner therefore calls Reset before each show so that
 * a click from an earlier ad is dropped. Unknown messages raise nothing but are still logged.
 */
using System;
using UnityEngine;

namespace Offers
{
    public class ApplovinListener : MonoBehaviour
    {
        public event EventHandler<AdClosedEventArgs> CloseInterstitital;
        public event EventHandler<AdClosedEventArgs> CloseRewardedVideo;
        public event EventHandler FailedToLoadInterstitital;
        public event EventHandler FailedToLoadRewardedVideo;
        public event EventHandler DidCacheInterstitial;
        public event EventHandler DidCacheRewardedVideo;
        public event EventHandler Displayed_Interstitial;
        public event EventHandler Displayed_RewardedVideo;

        /// <summary>
        /// Set by CLICKED and cleared only by Reset; closing an ad does not clear it.
        /// </summary>
        private bool click;
        public void Reset()
        {
            click = false;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, because a switch on a string compares with ordinal
        /// equality. The log line runs after the event is raised, so it is skipped if a handler
        /// throws.
        /// </summary>
        public void onAppLovinEventReceived(string message)
        {
            switch (message)
            {
                case "CLICKED":
                    click = true;
                    break;
                case "HIDDENINTER":
                    OnCloseInterstitital(new AdClosedEventArgs
                    {
                        WasClick = click
                    });
                    break;
                case "HIDDENREWARDED":
                    OnCloseRewardedVideo(new AdClosedEventArgs()
                    {
                        WasClick = click
                    });
                    break;
                // A declined rewarded video is reported as a rewarded close with WasClick forced
                // to false, whatever the flag holds.
                case "USERDECLINED":
                    OnCloseRewardedVideo(new AdClosedEventArgs()
                    {
                        WasClick = false
                    });
                    break;
                // Load failures and successful caching carry no data beyond which ad type they
                // concern.
                case "LOADINTERFAILED":
                    OnFailedToLoadInterstitital();
                    break;
                case "LOADREWARDEDFAILED":
                    OnFailedToLoadRewardedVideo();
                    break;
                case "LOADEDINTER":
                    OnDidCacheInterstitial();
                    break;
                case "LOADEDREWARDED":
                    OnDidCacheRewardedVideo();
                    break;
                // The display messages let the owner raise AdStarted when the ad actually appears
                // rather than when it is requested.
                case "DISPLAYEDINTER":
                    OnDisplayed_Interstitial();
                    break;
                case "DISPLAYEDREWARDED":
                    OnDisplayed_RewardedVideo();
                    break;
            }
            
            Logger.LogFormat("Applovin: onAppLovinEventReceived {0}", "AD_PLUGINS", message);
        }

        /// <summary>
        /// Each raiser copies the delegate to a local so the null check and the call see the same
        /// subscribers. With no subscribers, the message is dropped silently.
        /// </summary>
        private void OnCloseInterstitital(AdClosedEventArgs e)
        {
            EventHandler<AdClosedEventArgs> handler = CloseInterstitital;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnCloseRewardedVideo(AdClosedEventArgs e)
        {
            EventHandler<AdClosedEventArgs> handler = CloseRewardedVideo;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnFailedToLoadInterstitital()
        {
            EventHandler handler = FailedToLoadInterstitital;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDidCacheInterstitial()
        {
            EventHandler handler = DidCacheInterstitial;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDidCacheRewardedVideo()
        {
            EventHandler handler = DidCacheRewardedVideo;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnFailedToLoadRewardedVideo()
        {
            EventHandler handler = FailedToLoadRewardedVideo;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDisplayed_Interstitial()
        {
            EventHandler handler = Displayed_Interstitial;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDisplayed_RewardedVideo()
        {
            EventHandler handler = Displayed_RewardedVideo;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
