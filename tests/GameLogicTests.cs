/*
 * Tests the slot game model and its views: coins, gifts, bets, spins, win classes, levels with
 * their bonuses, the level and win popups, and the debug panel. Part finds a named child component
 * even when it is inactive, and many checks compare UILabel text with model values to show that
 * views follow the model. Engine.Run advances time between clicks so animations and delayed popup
 * steps can finish. TestScene.StartWith overrides configuration, for instance to keep offers from
 * interrupting spins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using GameLogic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class GameLogicTests
{
    static T Part<T>(Component root, string name) where T : Component
    {
        // Passing true includes inactive children, which hidden popup parts need. First throws
        // when no part has the name, so a renamed part fails the test.
        return root.GetComponentsInChildren<T>(true).First(part => part.name == name);
    }

    // Spins (unseen by the player) until the level rises.
    static void SpinToNextLevel(GameLogicAdapter logic)
    {
        // The loop stops on the first spin after which IsMoveToNextLevel is set.
        do
        {
            logic.Spin(false);
        }
        while (!logic.Diamonds.IsMoveToNextLevel);
    }

    [Fact]
    public void CoinsAreAddedBoughtAndGiftedAndReadBackOnTheNextStart()
    {
        var dataPath = TestScene.NewDataPath();
        TestScene.Start(dataPath);
        var coins = GameContext.GameLogic.Coins;
        Assert.Equal(5000, coins.Value);
        // 5000 plus 100 added and 900 bought makes 6000, and the 1000 gift taken brings it to
        // 7000. A second take gives 0 and restarts a four-hour wait of 14400 seconds, with the
        // range allowing for seconds already passed.
        coins.Add(100);
        coins.Buy(900);
        Assert.True(coins.IsGiftCoins);
        Assert.Equal(1000, coins.TakeGiftCoins());
        Assert.False(coins.IsGiftCoins);
        Assert.Equal(0, coins.TakeGiftCoins());
        Assert.InRange(coins.GiftTimeSec, 14398, 14400);
        Assert.Matches(@"^(4:00:00|3:59:5\d)$", coins.GiftTimeString);

        TestScene.Start(dataPath);
        coins = GameContext.GameLogic.Coins;
        Assert.Equal(7000, coins.Value);
        Assert.False(coins.IsGiftCoins);
        // Subtracting more than the balance clamps the coins at 0.
        coins.Add(-8000);
        Assert.Equal(0, coins.Value);

        // Four hours later the gift is there again.
        var profile = JObject.Parse(File.ReadAllText(Path.Combine(dataPath, "profile")));
        // Moving the stored gift time back by four hours makes the gift ready on the next start
        // with 0 seconds left.
        profile["giftTime"] = (long)profile["giftTime"] - 14400;
        File.WriteAllText(Path.Combine(dataPath, "profile"), profile.ToString());
        TestScene.Start(dataPath);
        Assert.True(GameContext.GameLogic.Coins.IsGiftCoins);
        Assert.Equal(0, GameContext.GameLogic.Coins.GiftTimeSec);
    }

    [Fact]
    public void BetMovesWithinTheMaxBetOfTheLevel()
    {
        var scene = TestScene.Start();
        var bet = GameContext.GameLogic.Bet;
        // At level 1 the max bet is 20 and the bet starts on its lowest step. One Next reaches 20
        // and blocks further Next, and a second click leaves the bet at 20. One more level raises
        // the limit to 50, so Next works again and Prev returns to 20.
        Assert.Equal(20, bet.MaxBet);
        Assert.False(bet.IsAllowPrevBetLevel);
        Engine.Click("NextBetButton");
        Assert.Equal("20", Part<UILabel>(scene.SlotView, "BetLabel").text);
        Assert.Equal(2, bet.CrystalPrice);
        Assert.False(bet.IsAllowNextBetLevel);
        Engine.Click("NextBetButton");
        Assert.Equal(20, bet.Value);

        GameContext.GameLogic.Diamonds.AddLevel(1);
        Assert.Equal(50, bet.MaxBet);
        Assert.True(bet.IsAllowNextBetLevel);
        Engine.Click("NextBetButton");
        Assert.Equal("50", Part<UILabel>(scene.SlotView, "BetLabel").text);
        Engine.Click("PrevBetButton");
        Assert.Equal("20", Part<UILabel>(scene.SlotView, "BetLabel").text);
    }

    [Fact]
    public void SpinButtonPaysTheBetAndTheWinAndASpinTheCoinsCantPayChangesNothing()
    {
        var scene = TestScene.Start();
        var logic = GameContext.GameLogic;
        var coinsLabel = Part<UILabel>(scene.CoinsView, "CoinsLabel");
        // Nine coins can't pay the bet of 10, so the click spins nothing. Turn stays 0 and the
        // coins stay 9 even after Fee.reset.
        GameLogicAdapter.SetCoins(9);
        Engine.Click("SpinButton");
        Assert.Equal(0, logic.Turn);
        logic.Fee.reset();
        Assert.Equal(9, logic.Coins.Value);

        GameLogicAdapter.SetCoins(5000);
        // Spins repeat until one wins. Each time the label must equal the previous coins minus the
        // bet of 10 plus that spin's win.
        do
        {
            // A level's coins bonus, taken when its popup opens, shows from the next spin on.
            long coins = logic.Coins.Value;
            Engine.Click("SpinButton");
            Assert.Equal((coins - 10 + logic.LastWin.value).ToString(), coinsLabel.text);
        }
        while (logic.LastWin.value == 0);
        Assert.Equal(logic.LastWin.value.ToString(), Part<UILabel>(scene.SlotView, "WinLabel").text);

        // The winning cells are 3 to 5 equal symbols from the left of a row.
        var winning = logic.LastWin.cells.Where(cell => cell.win).GroupBy(cell => cell.row).ToList();
        Assert.NotEmpty(winning);
        foreach (var row in winning)
        {
            Assert.InRange(row.Count(), 3, 5);
            // The winning columns of each row must be exactly 0, 1, 2 and onward, in order.
            Assert.Equal(Enumerable.Range(0, row.Count()), row.Select(cell => cell.col));
        }
    }

    [Fact]
    public void WinClassIsFiveOfAKindElseByTheWinsMultipleOfTheBetAndShowsItsSplash()
    {
        // With big-win multiples 2, 5 and 10 and a bet of 10, the thresholds are 20, 50 and 100.
        // Indexing splashes by the int of classWin relies on the enum order cwBig, cwExtraBig,
        // cwUltraBig, cw5OfKind.
        var scene = TestScene.StartWith("{}", "{ \"bigWins\": [2, 5, 10] }");
        var logic = GameContext.GameLogic;
        do
        {
            Engine.Click("SpinButton");
        }
        while (logic.LastWin.classWin == null);
        var splashes = new[] { "BigWinView", "MegaWinView", "UltraWinView", "FiveOfAKindView" };
        Assert.True(Part<Transform>(scene.WinPopupView, splashes[(int)logic.LastWin.classWin]).gameObject.activeSelf);

        var seen = new HashSet<GameClassWin?>();
        for (int i = 0; i < 2000; i++)
        {
            // Buying the bet back before each spin keeps the coins from running out over 2000
            // spins.
            logic.Coins.Buy(10);
            logic.Spin(true);
            var win = logic.LastWin;
            bool fiveOfAKind = win.cells.Where(cell => cell.win).GroupBy(cell => cell.row).Any(row => row.Count() == 5);
            // Five of a kind wins over any value. Otherwise 120 gives cwUltraBig, 60 gives
            // cwExtraBig, 30 gives cwBig and 15 gives null. The seen count of 5 is these four
            // classes plus null.
            GameClassWin? expected = fiveOfAKind ? GameClassWin.cw5OfKind : win.value >= 100 ? GameClassWin.cwUltraBig
                : win.value >= 50 ? GameClassWin.cwExtraBig : win.value >= 20 ? GameClassWin.cwBig : null;
            Assert.Equal(expected, win.classWin);
            seen.Add(expected);
        }
        Assert.Equal(5, seen.Count);
    }

    [Fact]
    public void LevelsRiseWithExperienceAndPayTheirCoinsBonus()
    {
        TestScene.Start();
        var logic = GameContext.GameLogic;
        var diamonds = logic.Diamonds;
        // Level 1 needs 20 experience. Two added levels reach level 3 with 60 experience and the
        // next level at 140. The coins of 8000 are 5000 plus the bonuses of 1000 for level 2 and
        // 2000 for level 3.
        Assert.Equal(1, diamonds.CurrentLevel);
        Assert.Equal(20, diamonds.NextLevelValue);
        diamonds.AddLevel(2);
        Assert.Equal(3, diamonds.CurrentLevel);
        Assert.True(diamonds.IsMoveToNextLevel);
        Assert.Equal(60, diamonds.Value);
        Assert.Equal(140, diamonds.NextLevelValue);
        Assert.Equal(0, diamonds.LevelProgress);
        Assert.Equal(8000, logic.Coins.Value);

        SpinToNextLevel(logic);
        Assert.Equal(4, diamonds.CurrentLevel);
        // Settling the spin's turn and coin win first keeps them out of the bonus check. The level
        // 4 bonus starts with coins and adds 3000, and Fee.reset leaves that balance as it is.
        logic.Coins.ProcessTurn();
        logic.Coins.FinishOperation(logic.Coins.StartCoinsWin());
        long seen = logic.Coins.Value;
        Assert.Equal(GameClassBonus.cbCoins, diamonds.NextLevelBonus[0].type);
        diamonds.TakeBonus();
        Assert.Equal(seen + 3000, logic.Coins.Value);
        logic.Fee.reset();
        Assert.Equal(seen + 3000, logic.Coins.Value);
    }

    [Fact]
    public void LevelBarAnimatesDiamondsAndOpensTheLevelPopupOncePerLevel()
    {
        // No offer pauses the game after a spin.
        var scene = TestScene.StartWith("{ \"EverySpinAd\": 1000 }");
        var logic = GameContext.GameLogic;
        var bar = scene.DiamondsView;
        do
        {
            Engine.Click("SpinButton");
        }
        while (logic.LastWin.value == 0);
        foreach (var cell in logic.LastWin.cells)
        {
            // The bar flips rows: a cell in row 0, column 1 maps to "CardDiamonds21". Each cell's
            // animation plays only if that cell won.
            Assert.Equal(cell.win, Part<Animation>(bar, "CardDiamonds" + (2 - cell.row) + cell.col).isPlaying);
        }
        Assert.True(Part<Animation>(bar, "SpinDiamonds").isPlaying);
        Engine.Run(0.6f);
        long exp = logic.Diamonds.Value;
        // Fee.reset leaves the experience unchanged, and after 0.6 seconds the labels show the
        // level and "experience/next".
        logic.Fee.reset();
        Assert.Equal(exp, logic.Diamonds.Value);
        Assert.Equal(logic.Diamonds.CurrentLevel.ToString(), Part<UILabel>(bar, "LevelLabel").text);
        Assert.Equal(exp + "/" + logic.Diamonds.NextLevelValue, Part<UILabel>(bar, "ExpLabel").text);

        logic.Diamonds.AddLevel(1);
        int level = logic.Diamonds.CurrentLevel;
        // The popup opens once per level: the second check returns false. The shown level is saved
        // under "LevepPopupWasShown" and reported as "level_" plus the level.
        Assert.True(bar.CheckNewLevel());
        Assert.True(scene.LevelPopupView.gameObject.activeSelf);
        Assert.False(bar.CheckNewLevel());
        Assert.Equal(level, PersistenceManager.GetInt("LevepPopupWasShown", 1));
        Assert.Contains("level_" + level, Analytic.Events);
    }

    [Fact]
    public void LevelPopupShowsTheBonusesThenTheNewGameAndPlaysIt()
    {
        var scene = TestScene.Start();
        var logic = GameContext.GameLogic;
        var popup = scene.LevelPopupView;
        int hided = 0;
        popup.Hided += () => hided++;
        SpinToNextLevel(logic);
        scene.DiamondsView.CheckNewLevel();
        Assert.Equal("2", Part<UILabel>(popup, "NewLevelLabel").text);
        // The share toggle stays hidden at level 2; below, it appears at level 5.
        Assert.False(Part<UIToggle>(popup, "ShareToggle").gameObject.activeSelf);

        // The steps run Level, then Coins (1000), then MaxBet (50), then the new game. The
        // 0.4-second runs let each step's transition finish before the next click.
        Engine.Click("LevelOkButton");
        Engine.Run(0.4f);
        Assert.Equal("1000", Part<UILabel>(popup, "BonusCoinsLabel").text);
        Assert.Equal(logic.Coins.Value.ToString(), Part<UILabel>(scene.CoinsView, "CoinsLabel").text);
        Engine.Click("CoinsOkButton");
        Engine.Run(0.4f);
        Assert.Equal("50", Part<UILabel>(popup, "MaxBetLabel").text);
        Engine.Click("MaxBetOkButton");
        Engine.Run(0.4f);
        Assert.Equal("Lucky Sevens", Part<UILabel>(popup, "NewGameLabel").text);
        Assert.Equal("LuckySevensSplash", Part<Transform>(popup, "GameSplash").GetChild(0).name);

        // Play Now hides the popup once and loads the new game's scene.
        Engine.Click("PlayNowButton");
        Engine.Run(0.6f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, hided);
        Assert.Equal("Lucky Sevens", ScenesManager.Instance.LoadedScene);
    }

    [Fact]
    public void LevelPopupOpensTheSecretLevelClosesLaterAndSharesEveryFifthLevel()
    {
        var scene = TestScene.Start();
        var logic = GameContext.GameLogic;
        var popup = scene.LevelPopupView;
        int loaded = 0;
        ScenesManager.Instance.LevelLoaded += () => loaded++;
        // Reaching level 3 adds a diamonds step that shows the old and new counts, 1 and 2, and
        // unlocks the secret game's portal. Its Get button closes the popup and loads a scene
        // once, ending in the lobby.
        logic.Diamonds.AddLevel(2);
        scene.DiamondsView.CheckNewLevel();
        Engine.Click("LevelOkButton");
        Engine.Run(0.4f);
        Engine.Click("CoinsOkButton");
        Engine.Run(0.4f);
        Assert.Equal("2", Part<UILabel>(popup, "CurrentDiamondsLabel").text);
        Assert.Equal("1", Part<UILabel>(popup, "LastDiamondsLabel").text);
        Engine.Click("DiamondsOkButton");
        Engine.Run(0.4f);
        Assert.Equal(HybridLobby.PortalType.SecretUnlocked, GameContext.GameFlow.GetGamesWithLevel(3)[0].PortalType);
        Assert.True(Engine.Click("SecretGetButton"));
        Engine.Run(0.6f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, loaded);
        Assert.True(ScenesManager.Instance.IsLobby);

        // Level 4 opens a game with no splash bundle; Later closes it.
        logic.Diamonds.AddLevel(1);
        scene.DiamondsView.CheckNewLevel();
        // Engine.Click returns whether it found the button, so the loop presses whichever step is
        // showing until none is left.
        while (Engine.Click("LevelOkButton") || Engine.Click("CoinsOkButton") || Engine.Click("MaxBetOkButton") || Engine.Click("DiamondsOkButton"))
        {
            Engine.Run(0.4f);
        }
        Assert.Equal("DefaultSplash", Part<Transform>(popup, "GameSplash").GetChild(0).name);
        // Later closes the popup without loading a scene, so the load count stays 1.
        Engine.Click("LaterButton");
        Engine.Run(0.6f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, loaded);

        logic.Diamonds.AddLevel(1);
        scene.DiamondsView.CheckNewLevel();
        // At level 5 the share toggle shows and starts on. Clicking it turns sharing off, so
        // confirming the level posts nothing.
        Assert.True(Part<UIToggle>(popup, "ShareToggle").gameObject.activeSelf);
        Assert.True(Part<UIToggle>(popup, "ShareToggle").value);
        Engine.Click("ShareToggle");
        Engine.Click("LevelOkButton");
        Assert.Empty(Facebook.Unity.FB.Victories);
    }

    [Fact]
    public void WinSplashesShowTheValueAndReportTheClassWhenTheyHide()
    {
        // No offers for wins follow the hides.
        var scene = TestScene.StartWith("{ \"Offers\": { \"scenarios\": { \"BigWin\": [] } } }");
        var popup = scene.WinPopupView;
        var hidden = new List<GameClassWin>();
        popup.HideWinPopup += (sender, e) => hidden.Add(e.ClassWin);
        // The ultra splash plays its sound and shows the value after 1.1 seconds. It hides and
        // reports its class only after three more seconds, when its sound has stopped.
        popup.Show(GameClassWin.cwUltraBig, 500);
        Assert.Contains("UltraWin", MasterAudio.PlayingSounds);
        Engine.Run(1.1f);
        Assert.Equal("500", Part<UILabel>(popup, "UltraWinValue").text);
        Assert.Empty(hidden);
        Engine.Run(3f);
        Assert.Equal(new[] { GameClassWin.cwUltraBig }, hidden);
        Assert.False(Part<Transform>(popup, "UltraWinView").gameObject.activeSelf);
        Assert.DoesNotContain("UltraWin", MasterAudio.PlayingSounds);

        popup.Show(GameClassWin.cwBig, 100);
        // ForceHide reports the class at once.
        popup.ForceHide();
        Assert.Equal(GameClassWin.cwBig, hidden.Last());

        popup.Show(GameClassWin.cw5OfKind, 10);
        popup.FreeSpinsOutro(30);
        Engine.Run(5f);
        Assert.True(Part<Transform>(popup, "FreeSpinsOutroView").gameObject.activeSelf);
        Engine.Click("FreeSpinsOutroButton");
        Engine.Run(0.6f);
        Assert.False(Part<Transform>(popup, "FreeSpinsOutroView").gameObject.activeSelf);
        // After the five-of-a-kind splash and the outro are closed, cw5OfKind appears twice in the
        // list.
        Assert.Equal(new[] { GameClassWin.cwUltraBig, GameClassWin.cwBig, GameClassWin.cw5OfKind, GameClassWin.cw5OfKind }, hidden);

        // Without an animator the button hides the view at once.
        var outro = Part<PopupWithButton>(popup, "FreeSpinsOutro");
        // Clearing the private animator field through Scene.Set makes the outro button hide its
        // view within one step, adding a fifth report.
        Scene.Set(outro, "animator", null);
        popup.FreeSpinsOutro(40);
        Engine.Click("FreeSpinsOutroButton");
        Engine.Step();
        Assert.False(Part<Transform>(popup, "FreeSpinsOutroView").gameObject.activeSelf);
        Assert.Equal(5, hidden.Count);
    }

    [Fact]
    public void DebugPanelPrintsAddsCoinsSpinsToTheNextLevelAndOpensTheBonusGame()
    {
        var scene = TestScene.Start();
        for (int i = 0; i < 25; i++)
        {
            DebugPanel.Print("message " + i, DebugPanelGroup.Offers);
        }
        // The panel keeps the last 20 of the 25 messages, so the first line is message 5.
        var lines = scene.DebugPanelView.textLabel.text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Assert.Equal(20, lines.Length);
        Assert.Equal("message 5", lines[0]);

        // After 1.1 seconds the coins label shows the 15000 balance.
        Engine.Click("AddCoinsButton");
        Engine.Run(1.1f);
        Assert.Equal("15000", Part<UILabel>(scene.CoinsView, "CoinsLabel").text);

        // Next Level raises the level to 2, and both labels are updated at once.
        Engine.Click("NextLevelButton");
        var logic = GameContext.GameLogic;
        Assert.Equal(2, logic.Diamonds.CurrentLevel);
        Assert.Equal(logic.Diamonds.CurrentLevel.ToString(), Part<UILabel>(scene.DiamondsView, "LevelLabel").text);
        Assert.Equal(logic.Coins.Value.ToString(), Part<UILabel>(scene.CoinsView, "CoinsLabel").text);

        Engine.Click("BonusButton");
        Assert.True(scene.WheelPopupView.gameObject.activeSelf);
    }
}
