// Stand-in for the Prime31 in-app purchase plug-in (not its code): GoogleIAB, IAP, IAPProduct.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GoogleIAB
    {
        /// <summary>
        /// The key that init was given (null before).
        /// </summary>
        public static string PublicKey { get; private set; }

        public static void init(string publicKey)
        {
            PublicKey = publicKey;
        }

        internal static void Reset()
        {
            PublicKey = null;
        }
    }

    public class IAPProduct
    {
        public string productId { get; set; }
    }

    /// <summary>
    /// The store answers on the next frame. Product data: one product for each Android SKU asked
    /// for (the game is a Google Play build). A purchase is not paid, so the callback gets false
    /// and an error, unless a test allowed it with PurchaseSucceedsForTest.
    /// </summary>
    public static class IAP
    {
        private const string NotPaidError = "Purchase not paid";

        /// <summary>
        /// Every SKU that requestProductData was asked for, in order.
        /// </summary>
        public static readonly List<string> RequestedProducts = new List<string>();

        /// <summary>
        /// Every product id that purchaseConsumableProduct was asked for, in order.
        /// </summary>
        public static readonly List<string> Purchases = new List<string>();

        private static readonly List<string> allowedPurchases = new List<string>();

        /// <summary>
        /// Test hook (no game code calls it): the next purchase of productId succeeds. Each call
        /// allows one purchase.
        /// </summary>
        public static void PurchaseSucceedsForTest(string productId)
        {
            allowedPurchases.Add(productId);
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            List<IAPProduct> products = new List<IAPProduct>();
            foreach (string sku in androidSkus ?? new string[0])
            {
                RequestedProducts.Add(sku);
                products.Add(new IAPProduct { productId = sku });
            }
            if (completionHandler != null)
            {
                EngineHost.Post(() => completionHandler(products));
            }
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Purchases.Add(productId);
            bool paid = allowedPurchases.Remove(productId);
            if (completionHandler != null)
            {
                EngineHost.Post(() => completionHandler(paid, paid ? null : NotPaidError));
            }
        }

        internal static void Reset()
        {
            RequestedProducts.Clear();
            Purchases.Clear();
            allowedPurchases.Clear();
        }
    }
}
