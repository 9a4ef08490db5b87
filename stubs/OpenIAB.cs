// Stand-in for the OpenIAB in-app billing plug-in (OnePF, OpenIABEventManager): no store is reached.
// Billing is supported, the inventory holds the purchases not yet consumed (none unless one was
// paid), and a purchase answers unpaid (purchaseFailedEvent) unless a test called
// OpenIAB.PayNextPurchase(), which makes only the next purchase succeed. Answers come on the next
// frame (Engine.Later). Written for this project from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public class Options
    {
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public string Sku { get; internal set; }

        public string DeveloperPayload { get; internal set; }
    }

    public class Inventory
    {
        private readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

        internal Inventory(IEnumerable<Purchase> owned)
        {
            foreach (Purchase purchase in owned)
            {
                purchases[purchase.Sku] = purchase;
            }
        }

        public bool HasPurchase(string sku)
        {
            return purchases.ContainsKey(sku);
        }

        public Purchase GetPurchase(string sku)
        {
            Purchase purchase;
            return purchases.TryGetValue(sku, out purchase) ? purchase : null;
        }
    }

    public static class OpenIAB
    {
        private static readonly List<Purchase> owned = new List<Purchase>();
        private static bool payNext;

        // Stand-in only: the next purchase (and only that one) is paid.
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        // The stand-in store sells under the game's own skus, so there is nothing to map.
        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            Engine.Later(OpenIABEventManager.RaiseBillingSupported);
        }

        public static void queryInventory(string[] skus)
        {
            List<Purchase> found = owned.FindAll(p => Array.IndexOf(skus, p.Sku) >= 0);
            Engine.Later(() => OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory(found)));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!payNext)
            {
                Engine.Later(() => OpenIABEventManager.RaisePurchaseFailed(1, "Purchase not paid"));
                return;
            }
            payNext = false;
            Purchase purchase = new Purchase { Sku = sku, DeveloperPayload = developerPayload };
            owned.Add(purchase);
            Engine.Later(() => OpenIABEventManager.RaisePurchaseSucceeded(purchase));
        }

        // Consuming always succeeds: the purchase leaves the inventory.
        public static void consumeProduct(Purchase purchase)
        {
            owned.RemoveAll(p => p.Sku == purchase.Sku);
        }

    }
}

public class OpenIABEventManager
{
    // The stand-in store never fails these calls, so some events are never raised.
#pragma warning disable CS0067
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<OnePF.Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<string> consumePurchaseFailedEvent;
    public static event Action<string> transactionRestoredEvent;
    public static event Action restoreSucceededEvent;
    public static event Action<string> restoreFailedEvent;
#pragma warning restore CS0067

    internal static void RaiseBillingSupported()
    {
        if (billingSupportedEvent != null)
        {
            billingSupportedEvent();
        }
    }

    internal static void RaiseQueryInventorySucceeded(OnePF.Inventory inventory)
    {
        if (queryInventorySucceededEvent != null)
        {
            queryInventorySucceededEvent(inventory);
        }
    }

    internal static void RaisePurchaseSucceeded(OnePF.Purchase purchase)
    {
        if (purchaseSucceededEvent != null)
        {
            purchaseSucceededEvent(purchase);
        }
    }

    internal static void RaisePurchaseFailed(int errorCode, string error)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(errorCode, error);
        }
    }
}
