// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity.Settings
{
    public class FacebookSettings
    {
        public static string AppId { get; }
    }
}
