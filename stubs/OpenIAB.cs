// Stand-in for the OpenIAB billing plug-in (OnePF): no store can be reached here, so it answers unpaid:
// billing is not supported, every purchase fails, the inventory holds nothing. Only a test's own call to
// AnswerPurchasedForTest makes purchases and consumes succeed.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }

    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public OptionsVerifyMode verifyMode;
    }

    public class Purchase
    {
        public string Sku;
        public string DeveloperPayload = "";
        public int PurchaseState;
        public override string ToString() { return "Purchase " + Sku; }
    }

    public class Inventory
    {
        readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();
        public Purchase GetPurchase(string sku) { Purchase p; return purchases.TryGetValue(sku, out p) ? p : null; }
        public override string ToString() { return "Inventory (" + purchases.Count + " purchases)"; }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB
    {
        static bool purchased;

        /// <summary>Tests only: the store answers that purchases go through.</summary>
        public static void AnswerPurchasedForTest(bool state) { purchased = state; }

        /// <summary>
        /// Empty body: the mapping is not recorded, unlike the plug-in, which registers the
        /// store-specific SKU.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { }

        public static void init(Options options)
        {
            // The options are ignored; the answer depends only on the flag set by
            // AnswerPurchasedForTest.
            if (purchased) OpenIABEventManager.Raise(OpenIABEventManager.billingSupportedEvent);
            else OpenIABEventManager.Raise(OpenIABEventManager.billingNotSupportedEvent, "no store on this machine");
        }

        public static void queryInventory(string[] skus)
        {
            if (OpenIABEventManager.queryInventorySucceededEvent != null) OpenIABEventManager.queryInventorySucceededEvent(new Inventory());
        }

        public static void purchaseProduct(string sku)
        {
            if (!purchased) { OpenIABEventManager.Raise(OpenIABEventManager.purchaseFailedEvent, "billing not supported"); return; }
            if (OpenIABEventManager.purchaseSucceededEvent != null) OpenIABEventManager.purchaseSucceededEvent(new Purchase { Sku = sku });
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (!purchased) { OpenIABEventManager.Raise(OpenIABEventManager.consumePurchaseFailedEvent, "billing not supported"); return; }
            if (OpenIABEventManager.consumePurchaseSucceededEvent != null) OpenIABEventManager.consumePurchaseSucceededEvent(purchase);
        }
    }
}

/// <summary>The plug-in's events, raised by the OpenIAB stand-in.</summary>
public static class OpenIABEventManager
{
    public static Action billingSupportedEvent, restoreSucceededEvent;
    public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent,
        consumePurchaseFailedEvent, transactionRestoredEvent, restoreFailedEvent;
    public static Action<OnePF.Inventory> queryInventorySucceededEvent;
    public static Action<OnePF.Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;

    internal static void Raise(Action a) { if (a != null) a(); }
    internal static void Raise(Action<string> a, string error) { if (a != null) a(error); }
}
