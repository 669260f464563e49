using System;

namespace Offers
{
    /// <summary>
    /// One ad network as the offers use it: interstitials, rewarded videos and an offer wall.
    /// </summary>
    public interface IAdProvider
    {
        event EventHandler<AdClosedEventArgs> CloseAd;
        event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;
        bool IsSupported { get; }
        string StateMassage { get; }
        bool CanShowInterstitial();
        bool CanShowRewardedVideo();
        bool CanShowOfferWall();
        void Initialize();
        void ShowInterstitial();
        void ShowRewardedVideo();
        void ShowOfferWall();
        void OnApplicationPause(bool pauseStatus);
    }
}
