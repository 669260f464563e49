/*
 * Shows the coin balance of the shared game logic. AddCoins changes that balance first, then
 * either rolls the odometer to the new total or writes it straight into the label.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's coins on screen.
/// </summary>
public class CoinsController : MonoBehaviour
{
    [SerializeField]
    protected UILabel coinsLabel;

    [SerializeField]
    protected ResizebleOdometer odometer;

    protected void Start()
    {
        UpdateView();
    }

    public void AddCoins(long coins, bool animate)
    {
        GameContext.GameLogic.Coins.Add(coins);
        if (animate)
        {
            // When animated, only the odometer gets the new total and the label is left as it was.
            odometer.ShowNumber(GameContext.GameLogic.Coins.Value);
        }
        else
        {
            UpdateView();
        }
    }

    public void UpdateView()
    {
        odometer.StopAllCoroutines();
        coinsLabel.text = GameContext.GameLogic.Coins.Value.ToString(CultureInfo.InvariantCulture);
    }
}
