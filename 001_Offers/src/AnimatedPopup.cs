using System.Collections;
using UnityEngine;

/// <summary>
/// A popup whose view comes in with a show animation and goes with a hide animation. The hide waits in
/// unscaled time, so it finishes while the game is paused (timeScale 0).
/// </summary>
public class AnimatedPopup : MonoBehaviour
{
    public GameObject view;
    public Animation animatedComponent;
    public string hideAnimationName;
    public string showAnimationName;
    public string soundKeyForHiding;
    public string soundKeyForShowing;

    public virtual bool IsShowing { get; protected set; }

    protected virtual void Start()
    {
    }

    public virtual void Show()
    {
        view.SetActive(true);
        IsShowing = true;
        PlaySound(soundKeyForShowing);
        if (animatedComponent != null && !string.IsNullOrEmpty(showAnimationName))
        {
            animatedComponent.Play(showAnimationName);
        }
    }

    public void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    protected IEnumerator HideCoroutine()
    {
        PlaySound(soundKeyForHiding);
        if (animatedComponent != null && !string.IsNullOrEmpty(hideAnimationName))
        {
            animatedComponent.Play(hideAnimationName);
            var end = Time.unscaledTime + animatedComponent[hideAnimationName].length;
            while (Time.unscaledTime < end)
            {
                yield return null;
            }
        }
        view.SetActive(false);
        IsShowing = false;
    }

    private static void PlaySound(string key)
    {
        if (!string.IsNullOrEmpty(key))
        {
            AudioManager.PlaySound(key);
        }
    }
}
