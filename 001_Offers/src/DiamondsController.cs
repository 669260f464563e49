/*
 * Drives the on-screen side of the Diamonds logic. Initialize binds a Diamonds instance; then win
 * records start coroutines that play card or spin-button animations, wait delayBeforeFX, play
 * sound and particles, close the logic operation and refresh the progress bar and level label.
 * CheckNewLevel shows the level popup once per level, saving the last shown level in
 * PersistenceManager and sending analytics.
 */
using BaseGameLogic;
using GameLogic;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class DiamondsController : MonoBehaviour
{
    [SerializeField]
    protected float animationDuration;

    [SerializeField]
    protected float delayBeforeFX;

    [SerializeField]
    protected DiamondsAnimation diamondsAnimation;

    [SerializeField]
    protected DiamondsAnimationsRow[] diamondsAnimationsRows;

    [SerializeField]
    protected ParticleSystem diamondsFX;

    [SerializeField]
    protected UILabel levelLabel;

    [SerializeField]
    protected DiamondsProgressBar progressBar;

    private Diamonds diamonds;

    private LevelPopup levelPopup;

    public static DiamondsController Instance { get; private set; }

    protected void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        // Clears Instance only if it still points here, so destroying an older controller doesn't
        // wipe a newer one set in Awake.
        if (Instance == this)
            Instance = null;
    }

    public bool CheckNewLevel()
    {
        if (diamonds.IsMoveToNextLevel)
        {

            int currentLevel = diamonds.CurrentLevel;

            if (!this.IsPopupWasShown(currentLevel))
            {
                levelPopup.Show(diamonds);
                PersistenceManager.SetInt("LevepPopupWasShown", currentLevel);
                PersistenceManager.Save();

                int day = ApplicationManager.Instance.Day;
                Analytic.SendEventFormat("level_{0}_day_{1}", currentLevel, day);
                Analytic.SendEventFormat("level_{0}", currentLevel);

                return true;
            }
        }
        return false;
    }

    private bool IsPopupWasShown(int level)
    {
        // With nothing stored the default is 1, so level 1 counts as already shown.
        int value = PersistenceManager.GetInt("LevepPopupWasShown",1);
        if(value != level )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Must run before CheckNewLevel, UpdateView or either animation, since they all read diamonds.
    /// </summary>
    public void Initialize(Diamonds diamondsLogic)
    {
        diamonds = diamondsLogic;
        progressBar.Initialize(diamonds);
        levelPopup = PopupsManager.Instance.inGamePopups.levelPopup;
        this.SetLevelLabel();
    }

    public void ShowCardsAnimations(GameWinRecord gameWinRecord)
    {
        StartCoroutine(ShowCardsAnimationsCoroutine(gameWinRecord));
    }

    public void ShowDiamondsMovingFromSpinButton(GameWinRecord experienceForSpinLine)
    {
        if (experienceForSpinLine != null)
        {
            long diamonds = experienceForSpinLine.value;
            // Zero, negative or a null record starts nothing.
            if (diamonds > 0)
                StartCoroutine(ShowMovingFromSpinCoroutine());
        }
    }

    public void UpdateView()
    {
        progressBar.UpdateView();
        this.SetLevelLabel();
    }

    private void SetLevelLabel()
    {
        levelLabel.text = diamonds.CurrentLevel.ToString(CultureInfo.InvariantCulture);
    }

    private IEnumerator ShowCardsAnimationsCoroutine(GameWinRecord gameWinRecord)
    {
        int operationId = this.diamonds.StartExpFromCards();
        // A non-positive id means no operation started: animations, sound and FinishOperation are
        // skipped, but the view still refreshes.
        if (operationId > 0)
        {
            float animationRate = this.diamonds.RateForDiamond;

            foreach (var cell in gameWinRecord.cells)
            {
                if (cell.win)
                {
                    // Rows are stored in reverse: cell.row 0 plays diamondsAnimationsRows[2], row
                    // 2 plays [0].
                    this.diamondsAnimationsRows[2 - cell.row].cardsAnimations[cell.col].Show(animationRate);
                }
            }
            yield return new WaitForSeconds(delayBeforeFX);
            AudioManager.PlaySound("exp-appear");
            diamondsFX.Play(true);
            this.diamonds.FinishOperation(operationId);
        }

        UpdateView();
    }

    private IEnumerator ShowMovingFromSpinCoroutine()
    {
        int operationId = this.diamonds.StartExpFromSpin();
        if (operationId > 0)
        {
            float animationRate = this.diamonds.RateForSpin;

            diamondsAnimation.Show(animationRate);
            yield return new WaitForSeconds(delayBeforeFX);
            AudioManager.PlaySound("exp-appear");
            diamondsFX.Play(true);
            this.diamonds.FinishOperation(operationId);
            // Unlike the cards path, the view refreshes only when an operation started, then the
            // coroutine waits animationDuration before ending.
            UpdateView();
            yield return new WaitForSeconds(animationDuration);
        }
    }
}
