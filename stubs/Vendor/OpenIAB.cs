// Stand-in for the OpenIAB billing plugin (OnePF, OpenIABEventManager): plain replacement that talks
// to no store. It answers unpaid: purchases fail as billing unavailable (no store to pay), queries return no
// purchases and no prices. Only a test's own call (OpenIAB.TestApprovePurchases / TestOwned) can set it otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class Purchase
    {
        public string ItemType = "inapp";
        public string OrderId;
        public string Sku;
        public string DeveloperPayload;
        public string Token;
        public long PurchaseTime;

        public string Serialize()
        {
            return JsonFx.Json.JsonWriter.Serialize(this);
        }
    }

    public class SkuDetails
    {
        public string Sku;
        public string Price;
        public string PriceValue;
        public string CurrencyCode;
        public string StoreCountry;
    }

    public class Inventory
    {
        internal readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();
        internal readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();

        public Purchase[] GetAllPurchases() { return new List<Purchase>(purchases.Values).ToArray(); }
        public bool HasDetails(string sku) { return details.ContainsKey(sku); }
        public SkuDetails GetSkuDetails(string sku) { return details.TryGetValue(sku, out var d) ? d : null; }
        public bool HasPurchase(string sku) { return purchases.ContainsKey(sku); }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB
    {
        public const int CancelledCode = -1005;
        /// <summary>The store's answer when it cannot take a payment (Google Play's BILLING_UNAVAILABLE).</summary>
        public const int BillingUnavailableCode = 3;

        /// <summary>Test hook: when true, purchaseProduct succeeds (and the purchase is owned until consumed).</summary>
        public static bool TestApprovePurchases;
        /// <summary>Test hook: purchases owned, returned by queryInventory.</summary>
        public static readonly List<Purchase> TestOwned = new List<Purchase>();

        public static Options options;
        public static readonly Dictionary<string, string> skuMap = new Dictionary<string, string>();

        /// <summary>
        /// The store name is ignored here, so one mapping per sku is kept whatever store it names;
        /// the OpenIAB plugin keeps its sku mappings per store.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { skuMap[sku] = storeSku; }

        public static void init(Options initOptions)
        {
            options = initOptions;
            OpenIABEventManager.Post(() => OpenIABEventManager.billingSupportedEvent?.Invoke());
        }

        public static void queryInventory(string[] skus)
        {
            var inventory = new Inventory();
            foreach (var p in TestOwned)
            {
                inventory.purchases[p.Sku] = p;
            }
            OpenIABEventManager.Post(() => OpenIABEventManager.queryInventorySucceededEvent?.Invoke(inventory));
        }

        public static bool canPurchaseProduct(string sku) { return options != null && skuMap.ContainsKey(sku); }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (!TestApprovePurchases)
            {
                OpenIABEventManager.Post(() => OpenIABEventManager.purchaseFailedEvent?.Invoke(BillingUnavailableCode, "Billing unavailable (no store)"));
                return;
            }
            var purchase = new Purchase { Sku = sku, DeveloperPayload = developerPayload, OrderId = Guid.NewGuid().ToString(), Token = Guid.NewGuid().ToString(), PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            TestOwned.Add(purchase);
            OpenIABEventManager.Post(() => OpenIABEventManager.purchaseSucceededEvent?.Invoke(purchase));
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (TestOwned.Remove(purchase))
            {
                OpenIABEventManager.Post(() => OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase));
            }
            else
            {
                OpenIABEventManager.Post(() => OpenIABEventManager.consumePurchaseFailedEvent?.Invoke("Item not owned"));
            }
        }

        public static void restoreTransactions()
        {
            OpenIABEventManager.Post(() => OpenIABEventManager.restoreSucceededEvent?.Invoke());
        }

        public static void RefreshReceipt()
        {
        }
    }
}

/// <summary>Hands the billing answers to their listeners on the next frame, as the plugin's native callbacks would.</summary>
public class OpenIABEventManager : MonoBehaviour
{
    public static Action billingSupportedEvent;
    public static Action<string> billingNotSupportedEvent;
    public static Action<OnePF.Inventory> queryInventorySucceededEvent;
    public static Action<string> queryInventoryFailedEvent;
    public static Action<OnePF.Purchase> purchaseSucceededEvent;
    public static Action<int, string> purchaseFailedEvent;
    public static Action<OnePF.Purchase> consumePurchaseSucceededEvent;
    public static Action<string> consumePurchaseFailedEvent;
    public static Action<string> transactionRestoredEvent;
    public static Action<string> restoreFailedEvent;
    public static Action restoreSucceededEvent;

    private static readonly Queue<Action> pending = new Queue<Action>();
    private static OpenIABEventManager instance;

    public static bool IsPurchaseErrorCodeCancel(int errorCode) { return errorCode == OnePF.OpenIAB.CancelledCode; }

    /// <summary>
    /// When no OpenIABEventManager is awake, the answer runs at once inside the calling method,
    /// before that method returns; the plugin's native callbacks always arrive later.
    /// </summary>
    internal static void Post(Action answer)
    {
        if (instance)
        {
            pending.Enqueue(answer);
        }
        else
        {
            answer();
        }
    }

    private void Awake() { instance = this; }

    private void Update()
    {
        while (pending.Count > 0)
        {
            pending.Dequeue()();
        }
    }
}
