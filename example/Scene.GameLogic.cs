/*
 * Builds the slot game's views in dependency order and keeps the ones other parts need in public
 * fields. BuildGameLogic first nulls the static state of GameContext and DebugPanel, then makes
 * each manager or view through Create, whose delegate sets serialized fields before the object
 * wakes. LevelPopupView is made before PopupsManager, and CoinsView, DiamondsView and WinPopupView
 * before BuildSlot, because later delegates read them; Art makes the placeholder labels, buttons,
 * animations and splashes.
 */
using System.Reflection;
using GameLogic;
using UnityEngine;

// The game logic's part of the scene: coins, level bar, level-up and win popups, debug panel, minigames, and the
// slot machine's buttons (spin, bet, gift) and labels.
public partial class Scene
{
    /// <summary>
    /// Filled as BuildGameLogic runs; BuildPopups later reads SlotView and MinigamesView to wire
    /// the notification and wheel popups, so Build must call BuildGameLogic before BuildPopups, as
    /// it does.
    /// </summary>
    public CoinsController CoinsView;
    public DiamondsController DiamondsView;
    public LevelPopup LevelPopupView;
    public WinPopup WinPopupView;
    public DebugPanel DebugPanelView;
    public MinigamesManager MinigamesView;
    public SlotController SlotView;

    partial void BuildGameLogic()
    {
        // The game logic and game flow are made anew from this data folder; the old debug panel is gone.
        foreach (var field in new[] { "gameLogic", "gameFlow" })
        {
            // GetField returns null for a name that isn't there, so renaming either field makes
            // this line throw NullReferenceException while the scene is built.
            typeof(GameContext).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        typeof(DebugPanel).GetProperty("Instance").SetValue(null, null);

        Create<GameFlowManager>("GameFlowManager");
        MinigamesView = Create<MinigamesManager>("MinigamesManager");
        // The splash of one lobby game comes in its bundle; the others have none and show DefaultSplash.
        Engine.AddAssetBundle("splash_luckysevens", new GameObject("LuckySevensSplash"));
        // Built before PopupsManager because the delegate on the next line reads LevelPopupView;
        // built later, it would hand PopupsManager a null levelPopup.
        LevelPopupView = BuildLevelPopup();
        // inGamePopups is assigned while the object is still inactive, so it is in place when the
        // manager wakes.
        Create<PopupsManager>("PopupsManager", null, true, p => p.inGamePopups = new InGamePopups { levelPopup = LevelPopupView });
        CoinsView = Create<CoinsController>("Coins", null, true, c =>
        {
            var label = Art.Label("CoinsLabel", c.gameObject);
            // The same UILabel goes to the controller's coinsLabel and to the odometer's label, so
            // both write one label.
            Set(c, "coinsLabel", label);
            Set(c, "odometer", Create<ResizebleOdometer>("CoinsOdometer", c.gameObject, true, o => Set(o, "label", label)));
        });
        DiamondsView = Create<DiamondsController>("LevelBar", null, true, d =>
        {
            Set(d, "animationDuration", 1f);
            Set(d, "delayBeforeFX", 0.5f);
            Set(d, "diamondsAnimation", Art.Diamonds("SpinDiamonds", d.gameObject));
            // A GameManager.Rows by GameManager.Columns grid of card animations, each named by its
            // row and column digits; row 1, column 2 gives CardDiamonds12. Each row's array is
            // allocated before its cells are filled.
            var rows = new DiamondsAnimationsRow[GameManager.Rows];
            for (int row = 0; row < rows.Length; row++)
            {
                rows[row] = new DiamondsAnimationsRow { cardsAnimations = new DiamondsAnimation[GameManager.Columns] };
                for (int col = 0; col < GameManager.Columns; col++)
                {
                    rows[row].cardsAnimations[col] = Art.Diamonds("CardDiamonds" + row + col, d.gameObject);
                }
            }
            Set(d, "diamondsAnimationsRows", rows);
            Set(d, "diamondsFX", d.gameObject.AddComponent<ParticleSystem>());
            Set(d, "levelLabel", Art.Label("LevelLabel", d.gameObject));
            Set(d, "progressBar", Create<DiamondsProgressBar>("LevelProgress", d.gameObject, true, b =>
            {
                Set(b, "progressLabel", Art.Label("LevelProgressLabel", b.gameObject));
                Set(b, "valueLabel", Art.Label("ExpLabel", b.gameObject));
            }));
        });
        // Five splashes are AnimatedWinPopup with one Win clip; FreeSpinsOutro is a
        // PopupWithButton, so Art.Splash gives it Show and Hide clips and a button.
        WinPopupView = Create<WinPopup>("WinPopup", null, true, w =>
        {
            Set(w, "bigWinSplash", Art.Splash<AnimatedWinPopup>("BigWin", w.gameObject));
            Set(w, "megaWinSplash", Art.Splash<AnimatedWinPopup>("MegaWin", w.gameObject));
            Set(w, "ultraWinSplash", Art.Splash<AnimatedWinPopup>("UltraWin", w.gameObject));
            Set(w, "fiveOfAKindSplash", Art.Splash<AnimatedWinPopup>("FiveOfAKind", w.gameObject));
            Set(w, "freeSpinsIntroSplash", Art.Splash<AnimatedWinPopup>("FreeSpinsIntro", w.gameObject));
            Set(w, "freeSpinsOutroSplash", Art.Splash<PopupWithButton>("FreeSpinsOutro", w.gameObject));
        });
        // These buttons are made with a null callback, so nothing is added to their onClick here.
        DebugPanelView = Create<DebugPanel>("DebugPanel", null, true, d =>
        {
            d.addCoinsButton = Art.Button("AddCoinsButton", d.gameObject, null);
            d.nextLevelButton = Art.Button("NextLevelButton", d.gameObject, null);
            d.bonusButton = Art.Button("BonusButton", d.gameObject, null);
            d.textLabel = Art.Label("DebugText", d.gameObject);
        });
        // Last, because BuildSlot hands the slot the coins, diamonds and win popup views made
        // above.
        BuildSlot();
    }

    LevelPopup BuildLevelPopup()
    {
        // The popup is created inactive; each section below is a child view from Art.View,
        // inactive with Open and Close clips, and the local view is reused for the next section
        // once its own section is set.
        return Create<LevelPopup>("LevelPopup", null, false, p =>
        {
            var go = p.gameObject;
            Set(p, "mainAnimation", Art.Animation(go, "Show", 0.5f, "Hide", 0.5f));
            Set(p, "soundKey", "LevelUp");
            Set(p, "rotationSoundKey", "LevelRotation");
            var view = Art.View("LevelUnlocked", go);
            Set(p, "levelUnlocked", new LevelPopup.LevelUnlocked
            {
                animation = view, okButton = Art.Button("LevelOkButton", view.gameObject, null),
                levelLabel = Art.Label("NewLevelLabel", view.gameObject), shareToogle = Create<UIToggle>("ShareToggle", view.gameObject)
            });
            view = Art.View("CoinsReward", go);
            Set(p, "coinsReward", new LevelPopup.CoinsReward
            {
                animation = view, okButton = Art.Button("CoinsOkButton", view.gameObject, null), coinsLabel = Art.Label("BonusCoinsLabel", view.gameObject)
            });
            view = Art.View("MaxBetIncreased", go);
            Set(p, "maxBetIncreased", new LevelPopup.MaxBetIncreased
            {
                animation = view, okButton = Art.Button("MaxBetOkButton", view.gameObject, null), maxBetLabel = Art.Label("MaxBetLabel", view.gameObject)
            });
            view = Art.View("SameBetMoreDiamonds", go);
            Set(p, "sameBetMoreDiamonds", new LevelPopup.SameBetMoreDiamonds
            {
                animation = view, okButton = Art.Button("DiamondsOkButton", view.gameObject, null),
                currentDiamondsLabel = Art.Label("CurrentDiamondsLabel", view.gameObject), lastDiamondsLabel = Art.Label("LastDiamondsLabel", view.gameObject)
            });
            view = Art.View("NewGameUnlocked", go);
            // NewGameUnlocked gets a separate GameSplash child as splashParent, while the hybrid
            // section below uses its view object itself.
            Set(p, "newGameUnlocked", new LevelPopup.NewGameUnlocked
            {
                animation = view, playNowButton = Art.Button("PlayNowButton", view.gameObject, null), laterButton = Art.Button("LaterButton", view.gameObject, null),
                newGameLabel = Art.Label("NewGameLabel", view.gameObject), splashParent = Art.Child("GameSplash", view.gameObject)
            });
            view = Art.View("NewGameUnlockedHybrid", go);
            Set(p, "newGameUnlockedHybrid", new LevelPopup.NewGameUnlockedHybrid
            {
                animation = view, getButton = Art.Button("HybridGetButton", view.gameObject, null), newGameLabel = Art.Label("HybridGameLabel", view.gameObject),
                splashParent = view.gameObject, rewardText = Art.Label("HybridRewardLabel", view.gameObject)
            });
            view = Art.View("SecretLevel", go);
            Set(p, "secretLevel", new LevelPopup.SecretLevel { animation = view, getButton = Art.Button("SecretGetButton", view.gameObject, null) });
        });
    }

    // The slot machine's buttons and labels, as its scene holds them.
    void BuildSlot()
    {
        SlotView = Create<SlotController>("Slot", null, true, slot =>
        {
            var go = slot.gameObject;
            slot.spinButton = Art.Button("SpinButton", go, null);
            slot.nextBetButton = Art.Button("NextBetButton", go, null);
            slot.prevBetButton = Art.Button("PrevBetButton", go, null);
            slot.giftButton = Art.Button("GiftButton", go, null);
            slot.betLabel = Art.Label("BetLabel", go);
            slot.winLabel = Art.Label("WinLabel", go);
            slot.giftLabel = Art.Label("GiftLabel", go);
            // These take the views built earlier in BuildGameLogic; if BuildSlot ran before them
            // they would be null.
            slot.coinsView = CoinsView;
            slot.diamondsView = DiamondsView;
            slot.winPopup = WinPopupView;
        });
    }

    // Blank placeholder art.
    static class Art
    {
        public static UILabel Label(string name, GameObject parent)
        {
            return Create<UILabel>(name, parent);
        }

        /// <summary>
        /// A null onClick leaves the button with no callback; most buttons in this scene are made
        /// that way.
        /// </summary>
        public static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick)
        {
            var button = Create<UIButton>(name, parent);
            if (onClick != null)
            {
                EventDelegate.Set(button.onClick, onClick);
            }
            return button;
        }

        // Clips given as name, length, name, length ...; the first is the default clip.
        public static Animation Animation(GameObject go, params object[] clips)
        {
            var animation = go.AddComponent<Animation>();
            for (int i = 0; i < clips.Length; i += 2)
            {
                // Reads the arguments in pairs: clips[i] is cast to string and clips[i + 1] to
                // float, so a length must be passed as a float (an int 1 fails the unboxing cast)
                // and an odd count throws IndexOutOfRangeException. With ("Show", 0.5f, "Hide",
                // 0.5f) the loop runs for i = 0 and i = 2, adding two clips.
                animation.AddClip(new AnimationClip((string)clips[i], (float)clips[i + 1]), (string)clips[i]);
            }
            return animation;
        }

        public static GameObject Child(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        // An inactive view that opens and closes.
        public static Animation View(string name, GameObject parent)
        {
            var go = Child(name, parent);
            go.SetActive(false);
            return Animation(go, "Open", 0.3f, "Close", 0.3f);
        }

        public static DiamondsAnimation Diamonds(string name, GameObject parent)
        {
            return Create<DiamondsAnimation>(name, parent, true, d => Set(d, "diamondsAnimation", Animation(d.gameObject, "Fly", 0.5f)));
        }

        // A win splash: its view (inactive) holds the odometer's label; PopupWithButton's view has the button.
        public static T Splash<T>(string name, GameObject parent) where T : AnimatedWinPopup
        {
            return Create<T>(name, parent, true, splash =>
            {
                // The view is an inactive child holding a ResizebleOdometer with a label named
                // after the splash, e.g. BigWinValue; its object serves as both view and odometer.
                var view = Create<ResizebleOdometer>(name + "View", splash.gameObject, false, o => Set(o, "label", Label(name + "Value", o.gameObject)));
                Set(splash, "view", view.gameObject);
                Set(splash, "odometer", view);
                Set(splash, "soundKey", name);
                var withButton = splash as PopupWithButton;
                if (withButton == null)
                {
                    Set(splash, "animator", Animation(view.gameObject, "Win", 3f));
                }
                else
                {
                    Set(splash, "animator", Animation(view.gameObject, "Show", 1f, "Hide", 0.5f));
                    Set(splash, "showAnimationClipName", "Show");
                    Set(splash, "hideAnimationClipName", "Hide");
                    // The button, e.g. FreeSpinsOutroButton, calls this same popup's ButtonClick
                    // and sits inside the view, so it shows only with it.
                    Button(name + "Button", view.gameObject, withButton.ButtonClick);
                }
            });
        }
    }
}
