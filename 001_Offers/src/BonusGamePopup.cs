// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BonusGamePopup : MonoBehaviour
{
    protected Animation tryNewSlot;
    protected virtual void Start() { }
    public virtual void Show() { }
    public void Hide() { }
    protected virtual void OnCloseButtonClick() { }
    protected virtual void OnInstallButtonClick() { }
    protected IEnumerator AnimateAndShow(Animation animation, string clipName) { throw new System.NotImplementedException(); }
    protected IEnumerator AnimateAndHide(Animation animation, string clipName) { throw new System.NotImplementedException(); }
    protected void SetSyncInfo() { }
}
