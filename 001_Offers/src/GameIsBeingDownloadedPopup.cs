public class GameIsBeingDownloadedPopup : Popup
{
    protected override void Start()
    {
        base.Start();
        ScenesManager.Instance.LevelLoaded += SceneLoadingController_LevelLoaded;
    }

    private void OnDestroy()
    {
        if (ScenesManager.Instance != null)
        {
            ScenesManager.Instance.LevelLoaded -= SceneLoadingController_LevelLoaded;
        }
    }

    /// <summary>
    /// Hides on any scene load except the one named "Loading".
    /// </summary>
    private void SceneLoadingController_LevelLoaded()
    {
        if (ScenesManager.Instance.LoadedScene != "Loading")
        {
            Hide();
        }
    }
}
