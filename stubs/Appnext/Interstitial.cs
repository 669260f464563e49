// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace appnext
{
    public class Interstitial : Ad
    {
        public Interstitial(string placementId) { }
    }
}
