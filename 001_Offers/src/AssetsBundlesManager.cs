using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.AssetBundles;
using UnityEngine;

/// <summary>
/// Loads asset bundles through the engine's AssetBundle. A bundle is known by the file name of its
/// URL or path. The bundles listed in the "AssetBundles" tag are loaded from their configured
/// path, must be preloaded and stay loaded; any other bundle loads from its URL on demand.
/// </summary>
public class AssetsBundlesManager
{
    private readonly Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
    private List<AssetBundleData> configuredBundles;

    public bool LoadAssetBundle(string assetBundle)
    {
        var name = GetAssetBundleNameByUrl(assetBundle, 0);
        if (!loadedBundles.ContainsKey(name))
        {
            var data = GetConfiguredBundle(name);
            var bundle = AssetBundle.LoadFromFile(data != null ? data.GetBundlePath() : assetBundle);
            if (bundle == null)
            {
                Logger.LogError("Failed to load asset bundle " + assetBundle, "ASSET_BUNDLES");
                return false;
            }
            loadedBundles[name] = bundle;
        }
        return true;
    }

    /// <summary>
    /// Loads every configured bundle, as the game does at start.
    /// </summary>
    public void PreloadAssetBundles()
    {
        foreach (var data in ConfiguredBundles)
            LoadAssetBundle(data.Name);
    }

    public void UnloadBundle(string assetBundle)
    {
        var name = GetAssetBundleNameByUrl(assetBundle, 0);
        AssetBundle bundle;
        if (GetConfiguredBundle(name) == null && loadedBundles.TryGetValue(name, out bundle))
        {
            bundle.Unload(false);
            loadedBundles.Remove(name);
        }
    }

    public bool IsNeedToPreloadAssetBundle(string assetBundle)
    {
        var name = GetAssetBundleNameByUrl(assetBundle, 0);
        return GetConfiguredBundle(name) != null && !loadedBundles.ContainsKey(name);
    }

    /// <summary>
    /// Null when the bundle is not loaded.
    /// </summary>
    public AssetBundleRequest LoadAssetFromAssetBundleAsync(string assetName, string assetBundle, Type type)
    {
        AssetBundle bundle;
        if (loadedBundles.TryGetValue(GetAssetBundleNameByUrl(assetBundle, 0), out bundle))
            return bundle.LoadAssetAsync(assetName);
        return null;
    }

    public string GetAssetBundleNameByUrl(string url, int version)
    {
        return System.IO.Path.GetFileNameWithoutExtension(url);
    }

    private List<AssetBundleData> ConfiguredBundles
    {
        get { return configuredBundles ?? (configuredBundles = LoadConfiguration()); }
    }

    private AssetBundleData GetConfiguredBundle(string name)
    {
        return ConfiguredBundles.Find(data => data.Name == name);
    }

    private static List<AssetBundleData> LoadConfiguration()
    {
        var config = ResourcesManager.Instance.GetObjectByTag<AssetBundlesConfigData>("AssetBundles") ?? new AssetBundlesConfigData();
        config.Cleanup();
        config.Sort();
        var locale = SlibBridge.Instance.GetLocale();
        foreach (var data in config.LocalizationAssetBundles)
            data.SetLanguage(data.IsSupportLanguage(locale) ? locale : data.Languages.Split(',')[0]);
        return config.AssetBundles.Concat(config.LocalizationAssetBundles).Concat(config.SceneBundles).ToList();
    }
}
