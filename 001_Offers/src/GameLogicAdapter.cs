/*
 * Wraps one GameManager. The constructor builds the GameFeeAsync first and passes that same fee to
 * Coins and Diamonds, while Bet takes only the manager. The static members go through
 * GameContext.GameLogic: they change coins or levels, then refresh the CoinsController and
 * DiamondsController on screen if present. Spin keeps the last win record, and a forced spin
 * resyncs the fee at once.
 */
using System.Text;
using BaseGameLogic;
using GameLogic;
using UnityEngine;

/// <summary>
/// The game logic as the views use it; its static members serve offers, push and rate popups.
/// </summary>
public class GameLogicAdapter
{
    private readonly GameManager manager;

    public static int CurrentLevel
    {
        get { return GameContext.GameLogic.Diamonds.CurrentLevel; }
    }

    public static long PrizeMultiplayer
    {
        get { return GameContext.GameLogic.MaxBet; }
    }

    public static long GameBalance
    {
        get { return GameContext.GameLogic.Coins.Value; }
    }

    public Bet Bet { get; private set; }

    public Coins Coins { get; private set; }

    public Diamonds Diamonds { get; private set; }

    public GameFeeAsync Fee { get; private set; }

    // The record of the last spin.
    public GameWinRecord LastWin { get; private set; }

    public long MaxBet
    {
        get { return Bet.MaxBet; }
    }

    public int Turn
    {
        get { return manager.getTurn(); }
    }

    public GameLogicAdapter(GameManager manager)
    {
        this.manager = manager;
        Fee = new GameFeeAsync(manager);
        Bet = new Bet(manager);
        Coins = new Coins(manager, Fee);
        Diamonds = new Diamonds(manager, Fee);
    }

    public static void AddCoins(long coins)
    {
        GameContext.GameLogic.Coins.Add(coins);
        UpdateViews();
    }

    public static void AddLevel(int level)
    {
        GameContext.GameLogic.Diamonds.AddLevel(level);
        UpdateViews();
    }

    public static void SetCoins(int coins)
    {
        // The difference is added: with a balance of 500, SetCoins(300) calls AddCoins(-200).
        AddCoins(coins - GameContext.GameLogic.Coins.Value);
    }

    public static void SetLevel(int level)
    {
        // Levels are only raised. With the current level 4, SetLevel(7) adds 3 levels, while
        // SetLevel(4) or lower does nothing.
        if (level > CurrentLevel)
        {
            AddLevel(level - CurrentLevel);
        }
    }

    public static string GetUserStatistic()
    {
        var logic = GameContext.GameLogic;
        var sb = new StringBuilder();
        sb.AppendLine("Level: " + logic.Diamonds.CurrentLevel);
        sb.AppendLine("Experience: " + logic.Diamonds.Value);
        sb.AppendLine("Coins: " + logic.Coins.Value);
        sb.AppendLine("Bet: " + logic.Bet.Value);
        sb.AppendLine("Max bet: " + logic.MaxBet);
        sb.AppendLine("Turn: " + logic.Turn);
        return sb.ToString();
    }

    public static string GetSmallUserStatistic()
    {
        return string.Format("L{0} C{1} T{2}", CurrentLevel, GameBalance, GameContext.GameLogic.Turn);
    }

    private static void UpdateViews()
    {
        // FindObjectOfType searches the loaded scenes and returns null when no active
        // CoinsController exists.
        CoinsController coinsController = Object.FindObjectOfType<CoinsController>();
        if (coinsController != null)
        {
            coinsController.UpdateView();
        }
        if (DiamondsController.Instance != null)
        {
            DiamondsController.Instance.UpdateView();
        }
    }

    // The experience record of the last spin's line.
    public GameWinRecord SpinLineExp
    {
        get { return manager.getExpForSpinLine(); }
    }

    /// <summary>
    /// Spins once; forced, the player sees its coins and experience at once. False when the coins
    /// can't pay the bet: nothing changes.
    /// </summary>
    public bool Spin(bool force)
    {
        var win = manager.spin();
        // A null win means the bet could not be paid, and LastWin keeps the previous spin's
        // record.
        if (win == null)
        {
            return false;
        }
        LastWin = win;
        if (force)
        {
            // Reset drops every pending change and copies the manager's totals, so the spin's
            // coins and exp show at once.
            Fee.reset();
        }
        return true;
    }
}
