/*
 * Wraps another ad provider and gives interstitials and rewarded videos separate cooldowns.
 * Initialization, pause handling, offer wall calls and status go straight to the wrapped provider.
 * For the two timed ad kinds, the availability check asks the matching timer first. Showing one of
 * them restarts its timer before delegating, so a second ad of that kind is refused until its
 * cooldown runs out.
 */
using System;

namespace Offers
{
    public class AdProviderWithTimeFilter : IAdProvider
    {
        private readonly IAdProvider adProvider;
        private readonly CooldownTimer interstitialTimer;
        private readonly CooldownTimer rewardedVideoTimer;

        /// <summary>
        /// Subscribers are attached directly to the wrapped provider's event, so this wrapper never
        /// sees or filters close notifications.
        /// </summary>
        public event EventHandler<AdClosedEventArgs> CloseAd
        {
            add { adProvider.CloseAd += value; }
            remove { adProvider.CloseAd -= value; }
        }

        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;

        public AdProviderWithTimeFilter(IAdProvider adProvider, CooldownTimer interstitialTimer, CooldownTimer rewardedVideoTimer)
        {
            this.interstitialTimer = interstitialTimer;
            this.rewardedVideoTimer = rewardedVideoTimer;
            this.adProvider = adProvider;
        }

        public bool CanShowInterstitial()
        {
            // The timer is checked first, and because && short-circuits, the wrapped provider is
            // not asked while the cooldown is still running.
            return interstitialTimer.CanMakeAction() && adProvider.CanShowInterstitial();
        }

        public bool CanShowRewardedVideo()
        {
            return rewardedVideoTimer.CanMakeAction() && adProvider.CanShowRewardedVideo();
        }

        public bool CanShowOfferWall()
        {
            return adProvider.CanShowOfferWall();
        }

        public void Initialize()
        {
            adProvider.Initialize();
        }

        public void ShowInterstitial()
        {
            // The cooldown restarts when showing is requested, before delegating, so it counts
            // from the request whether or not an ad actually plays.
            interstitialTimer.MakeAction();
            adProvider.ShowInterstitial();
        }

        public void ShowRewardedVideo()
        {
            rewardedVideoTimer.MakeAction();
            adProvider.ShowRewardedVideo();
        }

        public void ShowOfferWall()
        {
            adProvider.ShowOfferWall();
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            adProvider.OnApplicationPause(pauseStatus);
        }

        public bool IsSupported { get { return adProvider.IsSupported; } }

        public string StateMassage { get { return adProvider.StateMassage; } }
    }
}
