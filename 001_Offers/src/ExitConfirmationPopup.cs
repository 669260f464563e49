/*
 * An AnimatedPopup whose yes button quits the application; the rest of its behavior comes from the
 * base class.
 */
using UnityEngine;

public class ExitConfirmationPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton yesButton;

    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(yesButton.onClick, YesButtonClick);
    }

    private void YesButtonClick()
    {
        Application.Quit();
    }
}
