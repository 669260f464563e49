/*
 * Asks whether the player likes the game: yes hides this popup and then opens RateUsPopup, while
 * no swaps in a what-to-change panel, where the player can send feedback by mail or close.
 * IsShowing stays true while the follow-up RateUsPopup is up. MissionComplete is a process-wide
 * flag cached from persistent storage on first read.
 */
using System.Collections;
using UnityEngine;

public class RatePopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton buttonNo;

    [SerializeField]
    protected UIButton buttonYes;

    [SerializeField]
    protected GameObject rate;

    [SerializeField]
    protected RateUsPopup rateUsPopup;

    [SerializeField]
    protected GameObject whatChange;

    [SerializeField]
    protected UIButton whatChangeNoButton;

    [SerializeField]
    protected UIButton whatChangeSubmitButton;

    /// <summary>
    /// Null until the first read of MissionComplete loads it.
    /// </summary>
    private static bool? missionComplete;

    public override bool IsShowing
    {
        get { return base.IsShowing || rateUsPopup.IsShowing; }
    }

    public static bool MissionComplete
    {
        get
        {
            if (missionComplete == null)
            {
                missionComplete = PersistenceManager.GetInt("Launch Rater", 0) > 0;
            }
            return (bool) missionComplete;
        }
        // Only true is written to storage; setting false changes just the cached value, so storage
        // keeps any earlier 1.
        set
        {
            missionComplete = value;
            if (value)
            {
                PersistenceManager.SetInt("Launch Rater", 1);
                PersistenceManager.Save();
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(buttonYes.onClick, GoodAnswer);
        EventDelegate.Set(buttonNo.onClick, BadAnswer);
        EventDelegate.Set(whatChangeSubmitButton.onClick, Mail);
        EventDelegate.Set(whatChangeNoButton.onClick, No);
    }

    /// <summary>
    /// Each showing starts on the question panel, even after the feedback panel was used.
    /// </summary>
    public override void Show()
    {
        base.Show();
        rate.SetActive(true);
        whatChange.SetActive(false);
    }

    private void BadAnswer()
    {
        Analytic.SendEvent("like_game_no");
        StartCoroutine(ShowWhatChangePopup());
    }

    private void GoodAnswer()
    {
        Analytic.SendEvent("like_game_yes");
        StartCoroutine(ShowRateUsPopup());
    }

    private void Mail()
    {
        Analytic.SendEvent("rate_popup_mail_mail");
        try
        {
            EMail.SendFix(GameLogicAdapter.GetUserStatistic(), GameLogicAdapter.GetSmallUserStatistic());
        }
        catch
        {
        }
        finally
        {
            // Runs in finally, so the popup closes whether or not sending throws.
            Hide();
        }
    }

    private void No()
    {
        Analytic.SendEvent("rate_popup_mail_close");
        Hide();
    }

    private IEnumerator ShowRateUsPopup()
    {
        // RateUsPopup is shown only after this popup's hide has finished; once IsShowing is
        // cleared, the combined IsShowing depends on the child alone.
        yield return StartCoroutine(HideCoroutine());
        rateUsPopup.Show();
        IsShowing = false;
    }

    /// <summary>
    /// Reuses the popup's own hide and show clips to swap the question panel for the feedback
    /// panel, changing the content while hidden.
    /// </summary>
    private IEnumerator ShowWhatChangePopup()
    {
        var animationWaitTime = animatedComponent[hideAnimationName].clip.length;
        animatedComponent.Play(hideAnimationName);
        yield return new WaitForSeconds(animationWaitTime);
        rate.SetActive(false);
        whatChange.SetActive(true);
        animatedComponent.Play(showAnimationName);
    }
}
