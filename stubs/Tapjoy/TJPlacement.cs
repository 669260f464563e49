// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        public static TJPlacement CreatePlacement(string eventName) { throw new System.NotImplementedException(); }
        public void RequestContent() { }
        public void ShowContent() { }
        public bool IsContentReady() { throw new System.NotImplementedException(); }
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;
        public static event Action<TJPlacement> OnVideoStart;
        public static event Action<TJPlacement, string> OnVideoError;
        public static event Action<TJPlacement> OnVideoComplete;
    }
}
