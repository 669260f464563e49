/*
 * Event data for a successful purchase, naming its product id.
 */
using System;

public class PurchaseArgs : EventArgs
{
    public PurchaseArgs(string productId)
    {
        ProductId = productId;
    }

    public string ProductId { get; private set; }
}
