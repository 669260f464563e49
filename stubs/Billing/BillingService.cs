// Stand-in for the store's in-app billing service (used only by PaymentManager): it knows the store's
// products and their price strings from a small catalog; every purchase answers unpaid, unless a
// test's own call has approved that product's next purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class BillingService
    {
        private static readonly Dictionary<string, string> catalog = new Dictionary<string, string>
        {
            { "coins_small", "$0.99" },
            { "coins_medium", "$4.99" },
            { "coins_large", "$9.99" },
            { "coins_huge", "$19.99" },
            { "starter_pack", "$1.99" }
        };

        private static readonly HashSet<string> approved = new HashSet<string>();

        static BillingService()
        {
            Engine.OnReset(approved.Clear);
        }

        public static void Initialize(Action<bool> initialized)
        {
            initialized(true);
        }

        // The price string of a product of the catalog; null for an unknown one.
        public static string GetPrice(string productId)
        {
            string price;
            return productId != null && catalog.TryGetValue(productId, out price) ? price : null;
        }

        public static void Purchase(string productId, Action<string> succeeded, Action<string, string> failed)
        {
            if (approved.Remove(productId))
                succeeded(productId);
            else
                failed(productId, "unpaid");
        }

        // For tests only: the next purchase of this product is paid.
        public static void Approve(string productId)
        {
            approved.Add(productId);
        }
    }
}
