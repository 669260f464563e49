// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CheckAssetBundleAction : ExecutingAction
{
    public CheckAssetBundleAction(string assetBundle, ResourcesManager resourcesManager) { }
    public bool Finished { get; }
    public string Error { get; }
}
