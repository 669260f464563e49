// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBSettings
    {
        public static string getAmazonAppId() { throw new System.NotImplementedException(); }
        public static string getAndroidAppId() { throw new System.NotImplementedException(); }
        public static string getAmazonAppSecret() { throw new System.NotImplementedException(); }
        public static string getAndroidAppSecret() { throw new System.NotImplementedException(); }
    }
}
