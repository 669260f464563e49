/*
 * Event data for a failed purchase: the product id and the billing error text.
 */
using System;

public class PurchaseErrorArgs : EventArgs
{
    public PurchaseErrorArgs(string productId, string error)
    {
        ProductId = productId;
        Error = error;
    }

    public string ProductId { get; private set; }

    public string Error { get; private set; }
}
