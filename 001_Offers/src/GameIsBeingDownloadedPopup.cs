/// <summary>
/// A Popup that hides itself when ScenesManager reports a loaded scene other than "Loading"; it
/// subscribes in Start and unsubscribes on destroy only while the ScenesManager instance still
/// exists.
/// </summary>
public class GameIsBeingDownloadedPopup : Popup
{
    protected override void Start()
    {
        base.Start();
        ScenesManager.Instance.LevelLoaded += ScenesManager_LevelLoaded;
    }

    private void OnDestroy()
    {
        if (ScenesManager.Instance != null)
        {
            ScenesManager.Instance.LevelLoaded -= ScenesManager_LevelLoaded;
        }
    }

    private void ScenesManager_LevelLoaded()
    {
        if (ScenesManager.Instance.LoadedScene != "Loading")
        {
            Hide();
        }
    }
}
