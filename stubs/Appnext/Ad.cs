// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace appnext
{
    public abstract class Ad
    {
        public event AdHandler onAdLoadedDelegate;
        public event AdHandler onAdOpenedDelegate;
        public event AdHandler onAdClickedDelegate;
        public event AdHandler onAdClosedDelegate;
        public event AdErrorHandler onAdErrorDelegate;
        public void loadAd() { }
        public void showAd() { }
        public bool isAdLoaded() { throw new System.NotImplementedException(); }
    }
}
