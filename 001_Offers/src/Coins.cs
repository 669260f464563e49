/*
 * Keeps the coin balance in step between a GameManager and a GameFeeAsync. Each balance change is
 * mirrored in both places: an id returned by a fee start call is handed straight to fee.stop, then
 * the manager is updated and saved. Value is read from fee rather than from the manager and is
 * clamped at zero. DoubleGamePlayed is set by StartDoublerGame and cleared by the next
 * ProcessTurn.
 */
using GameLogic;

public class Coins
{
    private readonly GameFeeAsync fee;
    private readonly GameManager manager;

    public long CurrentWin
    {
        get
        {
            return manager.getCurrentWin();
        }
    }

    public bool DoubleGamePlayed { get; private set; }

    public int GiftTimeSec
    {
        get
        {
            return manager.getGiftTimeSec();
        }
    }

    public string GiftTimeString
    {
        get
        {
            return manager.getGiftTimeStr();
        }
    }

    public bool IsGiftCoins
    {
        get
        {
            return manager.isGiftCoins();
        }
    }

    public long Value
    {
        get
        {
            long coins = fee.getCoins();
            // A negative fee balance is reported as 0; for example, -50 reads as 0.
            if (coins < 0) coins = 0;
            return coins;
        }
    }

    public Coins(GameManager gameManager, GameFeeAsync fee)
    {
        manager = gameManager;
        this.fee = fee;
    }

    public void Buy(long coins)
    {
        // Unlike Add, zero is not skipped here, and the manager is told through buyCoins rather
        // than addCoins.
        fee.stop(fee.startCoins(coins));
        manager.buyCoins(coins);
        Save();
    }

    public void Add(long coins)
    {
        // A zero amount skips fee, manager and save entirely.
        if (coins != 0)
        {
            fee.stop(fee.startCoins(coins));
            manager.addCoins(coins);
            Save();
        }
    }

    public void FinishDoublerGame(long coins)
    {
        Add(coins);
    }

    public void FinishOperation(int id)
    {
        fee.stop(id);
    }

    public void ProcessTurn()
    {
        DoubleGamePlayed = false;
        fee.stop(fee.startCoinsLoss());
    }

    /// <summary>
    /// Returns the fee operation id; the caller passes it to FinishOperation when the win is
    /// settled.
    /// </summary>
    public int StartCoinsWin()
    {
        return fee.startCoinsWin();
    }

    public void StartDoublerGame()
    {
        DoubleGamePlayed = true;
        // Negating CurrentWin withdraws the current win through Add, so a win of 300 becomes
        // Add(-300). A win of 0 changes nothing because Add skips zero.
        Add(-CurrentWin);
    }

    public void Save()
    {
        manager.save();
    }

    public long TakeGiftCoins()
    {
        // Here the manager is saved before fee is told, which is the reverse of the order in Buy
        // and Add.
        var result = manager.takeGiftCoins();
        Save();
        fee.stop(fee.startCoins(result));
        return result;
    }
}
