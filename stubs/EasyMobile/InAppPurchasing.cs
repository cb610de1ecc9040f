// Stand-in for Easy Mobile's InAppPurchasing module, the store behind the game's IAPController: every purchase answers
// unpaid, a test alone may replace the answer; there is no store on this machine, so no product has localised data.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EasyMobile
{
    public static class InAppPurchasing
    {
        /// <summary>The store's answer to a purchase of a product: true when it was paid. Every purchase answers unpaid; a fresh world puts that answer back.</summary>
        public static Func<string, bool> Answer = Unpaid;

        static InAppPurchasing()
        {
            Host.StaticResets += () => Answer = Unpaid;
        }

        static bool Unpaid(string productId) { return false; }

        /// <summary>Buys the product: onResult gets the product and whether it was paid, at once.</summary>
        public static void InitiatePurchase(string productId, Action<string, bool> onResult)
        {
            onResult(productId, Answer(productId));
        }

        /// <summary>The store's price and currency for a product; null, as no store has answered.</summary>
        public static ProductMetadata GetProductLocalizedData(string productName)
        {
            return null;
        }
    }
}
