using UnityEngine;

/// <summary>
/// A popup that shows by activating its object and hides by deactivating it.
/// </summary>
public class Popup : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
