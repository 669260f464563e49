// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetsBundlesManager
{
    public void LoadAssetBundle(string assetBundle) { }
    public void UnloadBundle(string assetBundle) { }
    public bool IsNeedToPreloadAssetBundle(string assetBundle) { throw new System.NotImplementedException(); }
    public AssetBundleRequest LoadAssetFromAssetBundleAsync(string assetName, string assetBundle, Type type) { throw new System.NotImplementedException(); }
    public string GetAssetBundleNameByUrl(string url, int version) { throw new System.NotImplementedException(); }
}
