/*
 * A notice that Show activates and that deactivates itself when OK is clicked; Start binds that
 * click handler.
 */
using UnityEngine;

public class CheckInternetConnectionPopup : MonoBehaviour
{
    [SerializeField]
    protected UIButton okButton;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    protected void Start()
    {
        EventDelegate.Set(okButton.onClick, ButtonClick);
    }

    protected void ButtonClick()
    {
        gameObject.SetActive(false);
    }
}
