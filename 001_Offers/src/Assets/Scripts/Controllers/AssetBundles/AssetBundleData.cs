// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Controllers.AssetBundles
{
    public class AssetBundleData
    {
        public string Name { get; }
        public string Path { get; }
        public virtual string GetBundlePath() { throw new System.NotImplementedException(); }
    }
}
