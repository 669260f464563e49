// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AnimatedPopup : MonoBehaviour
{
    public GameObject view;
    public Animation animatedComponent;
    public string hideAnimationName;
    public string showAnimationName;
    public string soundKeyForHiding;
    public string soundKeyForShowing;
    public virtual bool IsShowing { get; protected set; }
    protected virtual void Start() { }
    public virtual void Show() { }
    public void Hide() { }
    protected IEnumerator HideCoroutine() { throw new System.NotImplementedException(); }
}
