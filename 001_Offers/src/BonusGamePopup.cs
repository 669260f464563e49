using System.Collections;
using UnityEngine;

/// <summary>
/// A popup that promotes another game of ours: it shows the game synced from the tag config and its install
/// button opens the game's store page.
/// </summary>
public class BonusGamePopup : Popup
{
    private const string SYNC_GAME_INFO_TAG = "SyncGameInfo";

    [SerializeField]
    protected UIButton closeButton;

    [SerializeField]
    protected UIButton installButton;

    [SerializeField]
    protected Animation tryNewSlot;

    [SerializeField]
    protected UILabel gameNameLabel;

    [SerializeField]
    protected Texture2D defaultIcon;

    [SerializeField]
    protected Texture2D defaultSplash;

    private SyncGameInfo syncInfo;

    protected override void Start()
    {
        base.Start();
        GameObjectUtility.SetEventDelegate(closeButton, OnCloseButtonClick);
        GameObjectUtility.SetEventDelegate(installButton, OnInstallButtonClick);
    }

    public override void Show()
    {
        base.Show();
        StartCoroutine(AnimateAndShow(tryNewSlot, "Open"));
        SetSyncInfo();
    }

    protected virtual void OnCloseButtonClick()
    {
        Hide();
    }

    protected virtual void OnInstallButtonClick()
    {
        if (syncInfo != null)
        {
            Application.OpenURL(SlibBridge.STORE_PAGE_URL + syncInfo.id);
        }
    }

    protected IEnumerator AnimateAndShow(Animation animation, string clipName)
    {
        animation.gameObject.SetActive(true);
        animation.Play(clipName);
        yield return new WaitForSeconds(animation[clipName].length);
    }

    protected IEnumerator AnimateAndHide(Animation animation, string clipName)
    {
        animation.Play(clipName);
        yield return new WaitForSeconds(animation[clipName].length);
        animation.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the promoted game and starts loading its pictures; an earlier load is stopped.
    /// </summary>
    protected void SetSyncInfo()
    {
        if (syncInfo != null)
        {
            syncInfo.Dispose();
        }
        syncInfo = ResourcesManager.Instance.GetObjectByTag<SyncGameInfo>(SYNC_GAME_INFO_TAG);
        if (syncInfo != null)
        {
            gameNameLabel.text = syncInfo.name;
            syncInfo.Load(this, defaultIcon, defaultSplash);
        }
    }
}
