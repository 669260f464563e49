/*
 * Shows a win splash with an optional odometer count, a sound and an animation, then closes itself
 * once the clip has played through. Show starts a Wait coroutine for the clip length that calls
 * Hide; HideCoroutine clears IsShown, raises Hided at once, fades the sound over half a second and
 * deactivates the view one second later.
 */
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

public class AnimatedWinPopup : MonoBehaviour
{
    [SerializeField]
    protected Animation animator;

    [SerializeField]
    protected ResizebleOdometer odometer;

    [SerializeField]
    protected string soundKey;

    [SerializeField]
    protected GameObject view;

    public event Action Hided;

    public bool IsShown { get; set; }

    public virtual void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    public virtual void Show(long value)
    {
        if (!IsShown)
        {
            // Cancels a pending hide from an earlier showing, which would otherwise deactivate the
            // view one second after it reappears.
            StopAllCoroutines();
            IsShown = true;
            view.SetActive(true);
            if (odometer != null)
            {
                odometer.ShowNumber(value);
            }
            AudioManager.PlaySound(soundKey);
            if (animator != null)
            {
                var animationLength = animator.clip.length;
                animator.Play();
                StartCoroutine(Wait(animationLength));
            }
        }
    }

    protected void OnHided()
    {
        var handler = Hided;
        if (handler != null) handler();
    }

    private IEnumerator HideCoroutine()
    {
        if (IsShown)
        {
            IsShown = false;
            OnHided();
            MasterAudio.FadeOutAllOfSound(soundKey, 0.5f);
            yield return new WaitForSeconds(1);
            view.SetActive(false);
        }
    }

    protected IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }
}
