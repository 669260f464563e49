/*
 * A singleton that opens the wheel-of-fortune bonus game popup on request.
 */
using UnityEngine;

public class MinigamesManager : BaseGenericSingleton<MinigamesManager>
{
    [SerializeField]
    protected WheelOfFortuneBonusGamePopup wheelOfFortunePopup;

    public void ShowBonusGameWithPrize()
    {
        wheelOfFortunePopup.Show();
    }
}
