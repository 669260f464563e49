// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Slots.GameFlow
{
    public class SplashData
    {
        public string AssetBundle { get; }
        public string PrefabName { get; }
    }
}
