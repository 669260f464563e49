// Facebook's part of the scene: the app id the SDK's settings asset holds, and the FacebookManager.
public partial class Scene
{
    partial void BuildFacebook()
    {
        Facebook.Unity.Settings.FacebookSettings.AppId = "100000000000001";
        Create<FacebookManager>("FacebookManager");
    }
}
