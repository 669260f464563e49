// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PaymentManager
{
    public static PaymentManager Instance { get; }
    public event EventHandler<PurchaseArgs> PurchaseSucceeded;
    public event EventHandler<PurchaseErrorArgs> PurchaseError;
    public bool IsInitialized { get; }
    public int PurchaseCount { get; }
    public void Purchase(string productId) { }
    public string GetProductPriceById(string productId) { throw new System.NotImplementedException(); }
}
