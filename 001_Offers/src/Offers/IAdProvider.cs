// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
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
