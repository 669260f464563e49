/*
 * Serializable container for three lists of asset bundle entries: general, localization and scene
 * bundles. The constructor starts all three empty. Cleanup removes later entries whose Name
 * repeats an earlier one, and Sort orders each list in place with its element type's default
 * comparer.
 */
using System.Collections.Generic;
using System.Linq;

using Assets.Scripts.Controllers.AssetBundles;

[System.Serializable]
public class AssetBundlesConfigData
{
	public List<AssetBundleData> AssetBundles { get; set; }
	
	public List<LocalizationAssetBundleData> LocalizationAssetBundles { get; set; }

	public List<SceneAssetBundleData> SceneBundles { get; set; }

	public AssetBundlesConfigData()
	{
		LocalizationAssetBundles = new List<LocalizationAssetBundleData>();
		AssetBundles = new List<AssetBundleData>();
        SceneBundles = new List<SceneAssetBundleData>();
	}

	public void Cleanup()
	{
		var assetBundles = new List<AssetBundleData>();
		foreach (var assetBundle in AssetBundles)
		{
			// Keeps the first entry for each Name in the original order, so names A, B, A, C
			// become A, B, C. Each check scans the kept list, so the cost grows with the square of
			// the entry count.
			if (assetBundles.Count(assetBundle1 => assetBundle1.Name == assetBundle.Name) == 0)
			{
				assetBundles.Add(assetBundle);
			}
		}
		AssetBundles = assetBundles;

        var sceneBundles = new List<SceneAssetBundleData>();
        foreach (var assetBundle in SceneBundles)
        {
            if (sceneBundles.Count(assetBundle1 => assetBundle1.Name == assetBundle.Name) == 0)
            {
                sceneBundles.Add(assetBundle);
            }
        }
        SceneBundles = sceneBundles;

		var localizationAssetBundles = new List<LocalizationAssetBundleData>();
		foreach (var assetBundle in LocalizationAssetBundles)
		{
			if (localizationAssetBundles.Count(assetBundle1 => assetBundle1.Name == assetBundle.Name) == 0)
			{
				localizationAssetBundles.Add(assetBundle);
			}
		}
		LocalizationAssetBundles = localizationAssetBundles;
	}

    public void Sort()
    {
		AssetBundles.Sort();
		LocalizationAssetBundles.Sort();
        SceneBundles.Sort();
    }
}
