/*
 * Provides a debug UI panel with three buttons and a scrolling text log. Awake publishes the panel
 * through the static Instance, Start wires the buttons, and the static Print forwards text to
 * whichever panel woke last. The next-level button drives the real game logic: it spins until the
 * level number changes, then resets the fee and refreshes the diamond and coin views.
 */
using System.Text;
using UnityEngine;

public class DebugPanel : MonoBehaviour
{
    public UIButton addCoinsButton;
    public UIButton bonusButton;
    public UIButton nextLevelButton;
    public UILabel textLabel;

    /// <summary>
    /// Holds the last 20 messages; null or empty slots are skipped when the text is rendered.
    /// </summary>
    string[] messages = new string[20];

    public static DebugPanel Instance { get; private set; }

    protected void Awake()
    {
        Instance = this;
    }

    protected void Start()
    {
        EventDelegate.Set(nextLevelButton.onClick, NextLevel);
        EventDelegate.Set(addCoinsButton.onClick, AddCoins);
        EventDelegate.Set(bonusButton.onClick, Bonus);
    }

    public static void Print(string message, DebugPanelGroup group)
    {
        // Messages sent while no panel has run Awake are dropped.
        if (Instance != null)
        {
            Instance.PrintText(message);
        }
    }

    private void AddCoins()
    {
        CoinsController controller = FindObjectOfType<CoinsController>();
        // Adds 10000 coins through the first CoinsController found in the scene, or does nothing
        // if none exists.
        if (controller != null)
            controller.AddCoins(10000, true);
    }

    private void Bonus()
    {
        BaseGenericSingleton<MinigamesManager>.Instance.ShowBonusGameWithPrize();
    }

    private void NextLevel()
    {
        if (GameContext.GameLogic != null)
        {
            Diamonds diamonds = GameContext.GameLogic.Diamonds;
            Coins coins = GameContext.GameLogic.Coins;

            int level = diamonds.CurrentLevel;
            int iteration = 0;

            // Stops once the level number differs from the starting one, or at level 200.
            while (diamonds.CurrentLevel == level && diamonds.CurrentLevel < 200)
            {
                // Tops up by nine bets whenever the balance falls under four bets; with a bet of
                // 100, a balance of 350 triggers a purchase of 900.
                if (coins.Value < 4 * GameContext.GameLogic.Bet.Value)
                {
                    coins.Buy(GameContext.GameLogic.Bet.Value * 9);
                }

                ++iteration;
                // Ends the loop after 1000 spins even if the level never changed.
                if (iteration > 1000)
                {
                    break;
                }

                GameContext.GameLogic.Spin(true);
            }

            // Fee is reset once, after all the spins, and then both views are redrawn.
            GameContext.GameLogic.Fee.reset();

            DiamondsController diamondsController = FindObjectOfType<DiamondsController>();
            if (diamondsController != null)
            {
                diamondsController.UpdateView();
            }

            CoinsController controller = FindObjectOfType<CoinsController>();
            if (controller != null)

            {
                controller.UpdateView();
            }
        }
    }

    private void PrintText(string message)
    {
        // Shifts each entry one slot toward the front, dropping the oldest at index 0, and then
        // writes the new message into the last slot.
        for (int i = 0; i < messages.Length - 1; i++)
        {
            messages[i] = messages[i + 1];
        }
        messages[messages.Length - 1] = message;

        StringBuilder sb = new StringBuilder();
        foreach (var item in messages)
        {
            if (!string.IsNullOrEmpty(item))
            {
                sb.AppendLine(item);
            }
        }

        textLabel.text = sb.ToString();
    }
}
