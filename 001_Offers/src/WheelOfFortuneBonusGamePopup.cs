/// <summary>
/// A BonusGamePopup that logs show, cancel and install-click analytics events named with the
/// current turn number; each override runs the base behavior first, then sends its event.
/// </summary>
public class WheelOfFortuneBonusGamePopup : BonusGamePopup
{
    protected override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        int currentTurn = GameContext.GameLogic.Turn;
        Analytic.SendEvent(string.Format("Wheel_Ad_Cancel_{0}", currentTurn), 9);
    }

    protected override void OnInstallButtonClick()
    {
        base.OnInstallButtonClick();
        int currentTurn = GameContext.GameLogic.Turn;
        Analytic.SendEvent(string.Format("Wheel_Ad_Click_{0}", currentTurn), 9);
    }

    public override void Show()
    {
        base.Show();
        int current = GameContext.GameLogic.Turn;
        Analytic.SendEvent(string.Format("Wheel_Ad_Show_{0}", current), 8);
    }
}
