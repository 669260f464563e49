/*
 * A singleton that starts the billing service in UniqueAwake and relays purchase results as
 * events. IsInitialized is false until the billing callback reports success, and it stays false
 * after a failed start. A failure is logged under PAYMENT before PurchaseError is raised.
 */
using System;
using Billing;

/// <summary>
/// Buys the store's products through the billing service and counts the successful purchases.
/// </summary>
public class PaymentManager : BaseGenericSingleton<PaymentManager>
{
    private const string PURCHASE_COUNT_KEY = "PurchaseCount";

    public event EventHandler<PurchaseArgs> PurchaseSucceeded;
    public event EventHandler<PurchaseErrorArgs> PurchaseError;

    public bool IsInitialized { get; private set; }

    public int PurchaseCount
    {
        get { return PersistenceManager.GetInt(PURCHASE_COUNT_KEY, 0); }
    }

    protected override void UniqueAwake()
    {
        BillingService.Initialize(Billing_Initialized);
    }

    public string GetProductPriceById(string productId)
    {
        return BillingService.GetPrice(productId);
    }

    public void Purchase(string productId)
    {
        BillingService.Purchase(productId, Billing_PurchaseSucceeded, Billing_PurchaseFailed);
    }

    private void Billing_Initialized(bool success)
    {
        IsInitialized = success;
    }

    private void Billing_PurchaseFailed(string productId, string error)
    {
        Logger.LogError($"Purchase {productId} failed: {error}", "PAYMENT");
        var handler = PurchaseError;
        if (handler != null)
            handler(this, new PurchaseErrorArgs(productId, error));
    }

    private void Billing_PurchaseSucceeded(string productId)
    {
        // The count is incremented and saved before the handlers run, so they already see the new
        // PurchaseCount.
        PersistenceManager.SetInt(PURCHASE_COUNT_KEY, PurchaseCount + 1);
        PersistenceManager.Save();
        var handler = PurchaseSucceeded;
        if (handler != null)
            handler(this, new PurchaseArgs(productId));
    }
}
