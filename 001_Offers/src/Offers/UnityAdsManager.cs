// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public class UnityAdsManager : IAdProvider
    {
        public UnityAdsManager() { }
        public event EventHandler<AdClosedEventArgs> CloseAd;
        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;
        public bool IsSupported { get; }
        public string StateMassage { get; }
        public bool CanShowInterstitial() { throw new System.NotImplementedException(); }
        public bool CanShowRewardedVideo() { throw new System.NotImplementedException(); }
        public bool CanShowOfferWall() { throw new System.NotImplementedException(); }
        public void Initialize() { }
        public void ShowInterstitial() { }
        public void ShowRewardedVideo() { }
        public void ShowOfferWall() { }
        public void OnApplicationPause(bool pauseStatus) { }
    }
}
