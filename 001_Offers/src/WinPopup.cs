/*
 * Routes a win class to its splash and forwards every splash close as one HideWinPopup event. Show
 * records the class and shows the matching splash; Start wires each splash's Hided to raise the
 * event with the last recorded class. cwAdvertise shows no splash, and classes outside the handled
 * set throw.
 */
using System;
using System.Collections;
using GameLogic;
using UnityEngine;

public class WinPopup : MonoBehaviour
{
    public class HideWinPopupArgs : EventArgs
    {
        public GameClassWin ClassWin { get; set; }
    }

    [SerializeField]
    protected AnimatedWinPopup bigWinSplash;

    [SerializeField]
    protected AnimatedWinPopup fiveOfAKindSplash;

    [SerializeField]
    protected AnimatedWinPopup freeSpinsIntroSplash;

    [SerializeField]
    protected AnimatedWinPopup freeSpinsOutroSplash;

    [SerializeField]
    protected AnimatedWinPopup megaWinSplash;

    [SerializeField]
    protected AnimatedWinPopup ultraWinSplash;

    /// <summary>
    /// Last class passed to Show; FreeSpinsOutro does not change it, so the outro's close event
    /// carries the previous class.
    /// </summary>
    private GameClassWin classWin;

    public event EventHandler<HideWinPopupArgs> HideWinPopup;

    protected void Start()
    {
        bigWinSplash.Hided += Splash_Hided;
        fiveOfAKindSplash.Hided += Splash_Hided;
        megaWinSplash.Hided += Splash_Hided;
        ultraWinSplash.Hided += Splash_Hided;
        freeSpinsIntroSplash.Hided += Splash_Hided;
        freeSpinsOutroSplash.Hided += Splash_Hided;
    }

    /// <summary>
    /// Calls Hide on all six splashes; for a plain AnimatedWinPopup, only one that is shown raises
    /// Hided.
    /// </summary>
    public void ForceHide()
    {
        bigWinSplash.Hide();
        fiveOfAKindSplash.Hide();
        freeSpinsIntroSplash.Hide();
        freeSpinsOutroSplash.Hide();
        megaWinSplash.Hide();
        ultraWinSplash.Hide();
    }

    public void FreeSpinsOutro(long number)
    {
        freeSpinsOutroSplash.Show(number);
    }

    public void Show(GameClassWin classWin, long value)
    {
        Logger.LogFormat("Show win popup {0}", "UI", classWin);
        this.classWin = classWin;
        switch (classWin)
        {
            case GameClassWin.cwBig:
                bigWinSplash.Show(value);
                break;
            case GameClassWin.cwExtraBig:
                megaWinSplash.Show(value);
                break;
            case GameClassWin.cwUltraBig:
                ultraWinSplash.Show(value);
                break;
            case GameClassWin.cw5OfKind:
                fiveOfAKindSplash.Show(value);
                break;
            case GameClassWin.cwFreeSpin:
                freeSpinsIntroSplash.Show(value);
                break;
            case GameClassWin.cwAdvertise:
                break;
            default:
                throw new ArgumentOutOfRangeException("classWin");
        }
    }

    private void Splash_Hided()
    {
        OnHided();
    }

    /// <summary>
    /// Raises the event one frame later instead of immediately.
    /// </summary>
    protected IEnumerator HideCorutine()
    {
        yield return null;
        OnHided();
    }

    /// <summary>
    /// Builds fresh args for each event from the class recorded by Show.
    /// </summary>
    protected void OnHided()
    {
        OnHideWinPopup(new HideWinPopupArgs {ClassWin = classWin});
    }

    private void OnHideWinPopup(HideWinPopupArgs e)
    {
        var handler = HideWinPopup;
        if (handler != null) handler(this, e);
    }
}
