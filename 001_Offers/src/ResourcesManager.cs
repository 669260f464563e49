// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResourcesManager : ITagConfigProvider
{
    public static ResourcesManager Instance { get; }
    public AssetsBundlesManager assetsBundlesManager;
    public bool IsTagConfigReady { get; }
    public bool TryGetObjectByTag<T>(string tag, out T value) { throw new System.NotImplementedException(); }
    public T GetObjectByTag<T>(string tag) { throw new System.NotImplementedException(); }
    public UnityEngine.Object Load(string path) { throw new System.NotImplementedException(); }
}
