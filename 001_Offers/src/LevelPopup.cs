/*
 * Runs the level-up sequence: a level-unlocked panel, then one panel per bonus record, then either
 * a new-game or a secret-level panel, and finally the closing animation. Show takes the bonus
 * list, resets the index and shows the level panel. Each OK click goes through ButtonOnClick,
 * which picks the next panel and swaps it in with ChangeViewCoroutine. The game unlocked at the
 * new level is looked up in Show, so its splash bundle can load while the bonus panels play, and
 * Hide releases the splash instance and that bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DarkTonic.MasterAudio;
using GameLogic;
using Slots.GameFlow;
using UnityEngine;

public class LevelPopup : MonoBehaviour
{
    /// <summary>
    /// Base for each panel: its Animation needs "Open" and "Close" clips for ChangeViewCoroutine,
    /// and okButton may be null for panels that advance through their own buttons.
    /// </summary>
    public abstract class PrizeData
    {
        public UIButton okButton;
        public Animation animation;
    }

    [Serializable]
    public class CoinsReward : PrizeData
    {
        public UILabel coinsLabel;
    }

    [Serializable]
    public class LevelUnlocked : PrizeData
    {
        public UILabel levelLabel;
        /// <summary>
        /// Shown and ticked only on levels divisible by five; when ticked, confirming the level
        /// panel shares the level.
        /// </summary>
        public UIToggle shareToogle;
    }

    [Serializable]
    public class MaxBetIncreased : PrizeData
    {
        public UILabel maxBetLabel;
    }

    [Serializable]
    public class NewGameUnlocked : PrizeData
    {
        public UIButton laterButton;
        public UILabel newGameLabel;
        public UIButton playNowButton;
        public GameObject splashParent;
    }

    [Serializable]
    public class NewGameUnlockedHybrid : PrizeData
    {
        public UIButton getButton;
        public UILabel newGameLabel;
        public GameObject splashParent;
        public UILabel rewardText;
    }

    [Serializable]
    public class SameBetMoreDiamonds : PrizeData
    {
        public UILabel currentDiamondsLabel;
        public UILabel lastDiamondsLabel;
    }

    [Serializable]
    public class SecretLevel : PrizeData
    {
        public UIButton getButton;
    }

    [SerializeField]
    protected CoinsReward coinsReward;

    [SerializeField]
    protected LevelUnlocked levelUnlocked;

    [SerializeField]
    protected Animation mainAnimation;

    [SerializeField]
    protected MaxBetIncreased maxBetIncreased;

    [SerializeField]
    protected NewGameUnlocked newGameUnlocked;

    [SerializeField]
    protected NewGameUnlockedHybrid newGameUnlockedHybrid;

    [SerializeField]
    protected string rotationSoundKey;

    [SerializeField]
    protected SameBetMoreDiamonds sameBetMoreDiamonds;

    [SerializeField]
    protected SecretLevel secretLevel;

    [SerializeField]
    protected string soundKey;

    private AssetsBundlesManager assetsBundlesManager;

    /// <summary>
    /// Bonus records for the new level, read in Show and consumed in order by ButtonOnClick through
    /// currentBonusIndex.
    /// </summary>
    private List<GameBonusRecord> bonus;

    /// <summary>
    /// Splash instance added under a game panel; Hide destroys it.
    /// </summary>
    private GameObject childSplash;

    /// <summary>
    /// Panel currently visible; ChangeViewCoroutine closes it before opening the next one.
    /// </summary>
    private PrizeData currentPrize;

    private int currentBonusIndex;

    private Diamonds diamondsLogic;

    /// <summary>
    /// First game unlocked at the current level, or null; decides whether a game panel follows the
    /// bonuses.
    /// </summary>
    private Game game;

    /// <summary>
    /// Splash bundle name recorded for game, unloaded and cleared in Hide.
    /// </summary>
    private string gameBundle;

    private Slots.GameFlow.GameFlow gameFlow;

    public event Action CoinsChanged;

    public event Action Hided;

    protected void Awake()
    {
        assetsBundlesManager = ResourcesManager.Instance.assetsBundlesManager;
        gameFlow = GameContext.GameFlow;
    }

    /// <summary>
    /// EventDelegate.Set replaces any handlers already on these buttons; OK buttons are instead
    /// wired panel by panel as the view changes.
    /// </summary>
    protected void Start()
    {
        EventDelegate.Set(newGameUnlocked.playNowButton.onClick, PlayNow);
        EventDelegate.Set(newGameUnlocked.laterButton.onClick, Later);
        EventDelegate.Set(newGameUnlockedHybrid.getButton.onClick, NewGameUnlockedHybrid_ButtonClick);
        EventDelegate.Set(secretLevel.getButton.onClick, SecretLevel_ButtonClick);
    }

    /// <summary>
    /// Starts the sequence for the level the Diamonds object has reached; calling it again resets
    /// the index and the visible panel.
    /// </summary>
    public void Show(Diamonds diamonds)
    {
        diamondsLogic = diamonds;
        currentBonusIndex = 0;
        // The list is read before TakeBonus is called, and later clicks walk this same reference.
        bonus = diamonds.NextLevelBonus;
        diamonds.TakeBonus();
        // Hides a panel left visible by an earlier run and restores the level panel before the
        // Show animation plays.
        InitializeLevelAnimation();
        levelUnlocked.levelLabel.text = diamonds.CurrentLevel.ToString(CultureInfo.InvariantCulture);
        gameObject.SetActive(true);
        mainAnimation.Play("Show");
        AudioManager.PlaySound(soundKey);
        // Runs after activation, so Awake has cached gameFlow and the bundle manager even when
        // this is the object's first activation.
        InitializeGame();
        var levelShare = levelUnlocked.shareToogle;
        // Sharing is offered on levels 5, 10, 15 and so on; level 12 gives 12 % 5 = 2, so the
        // toggle is cleared and hidden.
        if (diamonds.CurrentLevel % 5 == 0)
        {
            NGUITools.SetActive(levelShare.gameObject, true);
            levelShare.value = true;
        }
        else
        {
            levelShare.value = false;
            NGUITools.SetActive(levelShare.gameObject, false);
        }
    }

    /// <summary>
    /// Clearing the old OK handler first keeps repeated clicks during the close animation from
    /// advancing twice. The new panel opens only after the old Close clip has finished, and its OK
    /// button is wired to ButtonOnClick only at the end, so clicks during the transition do
    /// nothing.
    /// </summary>
    protected IEnumerator ChangeViewCoroutine(PrizeData newPrize)
    {
        AudioManager.PlaySound(rotationSoundKey);
        if (currentPrize.okButton != null)
        {
            currentPrize.okButton.onClick.Clear();
        }
        var oldAnimation = currentPrize.animation;
        var length = oldAnimation.GetClip("Close").length;
        oldAnimation.Play("Close");
        yield return new WaitForSeconds(length);
        oldAnimation.gameObject.SetActive(false);
        currentPrize = newPrize;
        var newAnimation = newPrize.animation;
        newAnimation.gameObject.SetActive(true);
        newAnimation.Play("Open");
        if (newPrize.okButton != null)
        {
            EventDelegate.Set(newPrize.okButton.onClick, ButtonOnClick);
        }
    }

    /// <summary>
    /// Advances the sequence: with two bonus records, the click on the level panel shows bonus 0,
    /// the next shows bonus 1 (index now 2), and the third shows the game panel if a game was
    /// found, or else hides.
    /// </summary>
    private void ButtonOnClick()
    {
        if (bonus.Count > currentBonusIndex)
        {
            var currentBonus = bonus[currentBonusIndex];
            ShowBonus(currentBonus);
            currentBonusIndex++;
        }
        else if (game != null)
        {
            ShowGamePopup();
        }
        else
        {
            StartCoroutine(Hide());
        }
    }

    /// <summary>
    /// StopAllCoroutines cancels an unfinished swap, splash load or hide so two panel changes never
    /// overlap; callers that start a splash coroutine do so after this call.
    /// </summary>
    private void ChangePopup(PrizeData newView)
    {
        StopAllCoroutines();
        StartCoroutine(ChangeViewCoroutine(newView));
    }

    private GameObject GetDefaultSplash()
    {
        return (GameObject) ResourcesManager.Instance.Load("DefaultSplash");
    }

    /// <summary>
    /// Takes the first game listed for the current level, or null when the list is empty.
    /// </summary>
    private Game GetGameWithLevel()
    {
        var games = gameFlow.GetGamesWithLevel(diamondsLogic.CurrentLevel);
        if (games.Count > 0)
        {
            return games[0];
        }
        return null;
    }

    /// <summary>
    /// Fades the sound over the Hide clip's length, then, after deactivating, destroys the splash
    /// and unloads the game bundle before raising Hided.
    /// </summary>
    private IEnumerator Hide()
    {
        var length = mainAnimation.GetClip("Hide").length;
        mainAnimation.Play("Hide");
        MasterAudio.FadeOutAllOfSound(soundKey, length);
        yield return new WaitForSeconds(length);
        gameObject.SetActive(false);
        if (childSplash != null)
        {
            Destroy(childSplash);
            childSplash = null;
        }
        if (gameBundle != null)
        {
            assetsBundlesManager.UnloadBundle(gameBundle);
            gameBundle = null;
        }
        OnHided();
    }

    /// <summary>
    /// A secret-portal game triggers a game-flow update and a fresh lookup, and its image bundle is
    /// loaded when named; the result of that second lookup is used from then on, including for the
    /// splash bundle.
    /// </summary>
    private void InitializeGame()
    {
        game = GetGameWithLevel();
        if (game != null)
        {
            if (game.PortalType == HybridLobby.PortalType.Secret)
            {
                GameFlowManager.Instance.UpdateGameFlow();
                game = GetGameWithLevel();
                if (!string.IsNullOrEmpty(game.ImageAsetBundle))
                {
                    assetsBundlesManager.LoadAssetBundle(game.ImageAsetBundle);
                }
            }
            LoadGameSplashBundle(game);
        }
    }

    /// <summary>
    /// Hides whatever panel a previous run left visible and detaches its OK handler, then shows the
    /// level panel upright with its own OK handler.
    /// </summary>
    private void InitializeLevelAnimation()
    {
        if (currentPrize != null)
        {
            currentPrize.animation.gameObject.SetActive(false);
            if (currentPrize.okButton != null)
            {
                currentPrize.okButton.onClick.Clear();
            }
        }
        var anim = levelUnlocked.animation;
        anim.gameObject.SetActive(true);
        anim.transform.rotation = Quaternion.identity;
        currentPrize = levelUnlocked;
        EventDelegate.Set(levelUnlocked.okButton.onClick, LevelUnlockButton_Click);
    }

    /// <summary>
    /// Shares first when the toggle is on, then advances like any other OK click.
    /// </summary>
    private void LevelUnlockButton_Click()
    {
        if (levelUnlocked.shareToogle.value)
        {
            FacebookManager.Instance.ShareLevel();
        }
        ButtonOnClick();
    }

    private void Later()
    {
        StartCoroutine(Hide());
    }

    /// <summary>
    /// The bundle name is recorded either way so Hide unloads it; LoadAssetBundle is called here
    /// only when IsNeedToPreloadAssetBundle returns false. Without a game or splash the name is
    /// cleared.
    /// </summary>
    private void LoadGameSplashBundle(Game currentGame)
    {
        if (currentGame != null && currentGame.Splash != null)
        {

            gameBundle = currentGame.Splash.AssetBundle;
            if (!assetsBundlesManager.IsNeedToPreloadAssetBundle(gameBundle))
            {
                assetsBundlesManager.LoadAssetBundle(gameBundle);
            }
        }
        else
        {
            gameBundle = null;
        }
    }

    /// <summary>
    /// The Hide coroutine is hosted by PopupsManager and LinearMultyAction runs it before the lobby
    /// load; updateGameFlow is true from the hybrid new-game button and false from the secret-level
    /// button.
    /// </summary>
    private void LoadHybridLobby(bool updateGameFlow)
    {
        var steps = new CoroutineAction(PopupsManager.Instance, Hide());
        var loadLobby = new FunctionalityAction(() =>
        {
            ScenesManager.Instance.LoadLobby(updateGameFlow, false);
        });
        var linearAction = new LinearMultyAction(steps, loadLobby);
        linearAction.Execute();
    }

    private void NewGameUnlockedHybrid_ButtonClick()
    {
        LoadHybridLobby(true);
    }

    private void OnCoinsChanged()
    {
        var handler = CoinsChanged;
        if (handler != null) handler();
    }

    private void OnHided()
    {
        var handler = Hided;
        if (handler != null) handler();
    }

    /// <summary>
    /// Same sequence as LoadHybridLobby, but the second step loads the unlocked game.
    /// </summary>
    private void PlayNow()
    {
        var steps = new CoroutineAction(PopupsManager.Instance, Hide());
        var loadGame = new FunctionalityAction(() =>
        {
            ScenesManager.Instance.LoadGame(game);
        });
        var linearAction = new LinearMultyAction(steps, loadGame);
        linearAction.Execute();
    }

    private void SecretLevel_ButtonClick()
    {
        LoadHybridLobby(false);
    }

    /// <summary>
    /// Fills the panel for the record type and swaps to it; only coin bonuses raise CoinsChanged,
    /// and any type other than the three handled throws.
    /// </summary>
    private void ShowBonus(GameBonusRecord currentBonus)
    {
        switch (currentBonus.type)
        {
            case GameClassBonus.cbCoins:
                coinsReward.coinsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                ChangePopup(coinsReward);
                OnCoinsChanged();
                break;
            case GameClassBonus.cbBigBetlevel:
                maxBetIncreased.maxBetLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                ChangePopup(maxBetIncreased);
                break;
            case GameClassBonus.cbExp:
                sameBetMoreDiamonds.currentDiamondsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                sameBetMoreDiamonds.lastDiamondsLabel.text = currentBonus.lastValue.ToString(CultureInfo.InvariantCulture);
                ChangePopup(sameBetMoreDiamonds);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// A game whose portal is SecretUnlocked gets the secret-level panel with its own sound; any
    /// other game gets the new-game panel.
    /// </summary>
    private void ShowGamePopup()
    {
        if (game.PortalType == HybridLobby.PortalType.SecretUnlocked)
        {
            ChangePopup(secretLevel);

            AudioManager.PlaySound("SecretLevelPopupShowing");
        }
        else
        {
            ShowNewGamePopup();
        }
    }

    /// <summary>
    /// The splash coroutine is started after ChangePopup, whose StopAllCoroutines would otherwise
    /// cancel it.
    /// </summary>
    private void ShowNewGamePopup()
    {
        ChangePopup(newGameUnlocked);
        StartCoroutine(ShowNextLevelSplashCoroutine(newGameUnlocked.newGameLabel, newGameUnlocked.splashParent));
    }

    private void ShowNewGamePopupHybrid()
    {
        var maxBet = GameContext.GameLogic.MaxBet;
        var gameReward = game.GetReward(maxBet);
        newGameUnlockedHybrid.rewardText.text = string.Format("+{0} Free Coins", gameReward);
        ChangePopup(newGameUnlockedHybrid);
        StartCoroutine(ShowNextLevelSplashCoroutine(newGameUnlockedHybrid.newGameLabel, newGameUnlockedHybrid.splashParent));
    }

    /// <summary>
    /// Falls back to the DefaultSplash resource when the bundle gives no request or the loaded
    /// asset is not a GameObject; if that is also null no splash is added. The instance is kept in
    /// childSplash for Hide to destroy.
    /// </summary>
    private IEnumerator ShowNextLevelSplashCoroutine(UILabel gameLabel, GameObject parent)
    {
        gameLabel.text = game.Name;
        var splashData = game.Splash;
        var assetBundleRequest = assetsBundlesManager.LoadAssetFromAssetBundleAsync(splashData.PrefabName, splashData.AssetBundle, typeof(GameObject));
        GameObject splash;
        if (assetBundleRequest == null)
        {
            splash = GetDefaultSplash();
        }
        else
        {
            yield return assetBundleRequest;
            splash = assetBundleRequest.asset as GameObject;
            if (splash == null)
            {
                splash = GetDefaultSplash();
            }
        }
        if (splash != null)
        {
            childSplash = NGUITools.AddChild(parent, splash);
        }
    }
}
