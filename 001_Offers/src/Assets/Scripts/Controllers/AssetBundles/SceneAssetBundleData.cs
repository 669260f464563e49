/*
 * Asset bundle entry that also stores a SceneName; AssetBundlesConfigData.Cleanup deduplicates
 * these by Name.
 */
using System;

namespace Assets.Scripts.Controllers.AssetBundles
{
    [Serializable]
    public class SceneAssetBundleData : AssetBundleData
    {
        public string SceneName { get; set; }
    }
}
