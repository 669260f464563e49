/// <summary>
/// Makes sure an asset bundle is loaded, loading it on demand; Error tells why it could not be had.
/// </summary>
public class CheckAssetBundleAction : ExecutingAction
{
    private readonly string assetBundle;
    private readonly ResourcesManager resourcesManager;

    public CheckAssetBundleAction(string assetBundle, ResourcesManager resourcesManager)
    {
        this.assetBundle = assetBundle;
        this.resourcesManager = resourcesManager;
    }

    public string Error { get; private set; }

    public override void Execute()
    {
        if (!resourcesManager.assetsBundlesManager.LoadAssetBundle(assetBundle))
            Error = "Asset bundle " + assetBundle + " can't be loaded";
        InvokeNextActions();
    }
}
