/*
 * A win popup that stays up until ButtonClick closes it, using named show and hide clips. Hide is
 * overridden to do nothing, so the Wait coroutine started in Show ends without closing it.
 * ButtonClick clears IsShown, stops that coroutine and runs this class's HideCoroutine, which
 * plays the hiding sound and clip, fades the win sound over the clip length, then deactivates the
 * view and raises Hided.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

public class PopupWithButton : AnimatedWinPopup
{
    [SerializeField]
    protected string hideAnimationClipName;

    [SerializeField]
    protected string showAnimationClipName;

    [SerializeField]
    protected string soundKeyForHiding = "PopupHiding";

    public void ButtonClick()
    {
        if (IsShown)
        {
            IsShown = false;
            StopAllCoroutines();
            StartCoroutine(HideCoroutine());
        }
    }

    public override void Show(long value)
    {
        if (!IsShown)
        {
            IsShown = true;
            view.SetActive(true);
            if (odometer != null)
            {
                odometer.ShowNumber(value);
            }
            AudioManager.PlaySound(soundKey);
            if (animator != null)
            {
                var animationLength = animator[showAnimationClipName].length;
                animator.Play(showAnimationClipName);
                StartCoroutine(Wait(animationLength));
            }
        }
    }

    public override void Hide()
    {
    }

    protected IEnumerator HideCoroutine()
    {
        if (!string.IsNullOrEmpty(soundKeyForHiding))
        {
            AudioManager.PlaySound(soundKeyForHiding);
        }
        // Stays zero without an animator, so the view is deactivated after a zero-second wait.
        var animationLength = 0f;
        if (animator != null)
        {
            animationLength = animator[hideAnimationClipName].length;
            animator.Play(hideAnimationClipName);
        }
        MasterAudio.FadeOutAllOfSound(soundKey, animationLength);
        yield return new WaitForSeconds(animationLength);
        view.SetActive(false);
        OnHided();
    }
}
