using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Gives the tag config (Resources/TagConfig.json: one JSON object, tag -> value), resources and the asset bundles,
/// whose configured ones it preloads at start.
/// </summary>
public class ResourcesManager : BaseGenericSingleton<ResourcesManager>, ITagConfigProvider
{
    public AssetsBundlesManager assetsBundlesManager;

    private JObject tagConfig;

    public bool IsTagConfigReady
    {
        get { return tagConfig != null; }
    }

    protected override void UniqueAwake()
    {
        tagConfig = JObject.Parse(Resources.Load<TextAsset>("TagConfig").text);
        assetsBundlesManager = new AssetsBundlesManager();
    }

    protected void Start()
    {
        assetsBundlesManager.PreloadAssetBundles();
    }

    public bool TryGetObjectByTag<T>(string tag, out T value)
    {
        JToken token;
        if (tagConfig.TryGetValue(tag, out token))
        {
            value = token.ToObject<T>();
            return true;
        }
        value = default(T);
        return false;
    }

    public T GetObjectByTag<T>(string tag)
    {
        T value;
        TryGetObjectByTag(tag, out value);
        return value;
    }

    public Object Load(string path)
    {
        return Resources.Load<Object>(path);
    }
}
