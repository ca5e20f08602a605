// Stand-in for the OpenIAB billing plug-in: always unpaid (empty inventory, every purchase fails); only a test may set it paid.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_ONLY_KNOWN }
    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public SearchStrategy storeSearchStrategy;
    }

    public class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        internal Purchase(string sku) { Sku = sku; }

        public string Sku { get; }

        public override string ToString() { return "Purchase " + Sku; }
    }

    public class Inventory
    {
        readonly HashSet<string> skus;

        internal Inventory(IEnumerable<string> skus) { this.skus = new HashSet<string>(skus); }

        public bool HasPurchase(string sku) { return skus.Contains(sku); }

        public override string ToString() { return "Inventory [" + string.Join(", ", skus) + "]"; }
    }

    public class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;

        internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
        internal static void InventoryQueried(Inventory i) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(i); }
        internal static void Purchased(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
        internal static void PurchaseFailed(int code, string message) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, message); }
    }

    public class OpenIAB
    {
        // Tests only: when true, a purchase succeeds and the inventory then holds it. The game never sets it.
        public static bool TestPaid;

        static readonly List<string> purchased = new List<string>();

        static OpenIAB() { UnityEngine.Engine.OnReset += () => { TestPaid = false; purchased.Clear(); }; }

        /// <summary>
        /// Only prints here; the real plug-in records the mapping so that purchases use the store's
        /// own SKU.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku)
        {
            Console.WriteLine("[OpenIAB] sku " + sku + " mapped to " + storeSku + " in " + storeName);
        }

        /// <summary>
        /// The options are ignored and billing is reported supported at once; the real plug-in
        /// first looks for a billing store and may raise billingNotSupportedEvent instead.
        /// </summary>
        public static void init(Options options)
        {
            Console.WriteLine("[OpenIAB] billing supported");
            OpenIABEventManager.BillingSupported();
        }

        public static void queryInventory()
        {
            Console.WriteLine("[OpenIAB] inventory: " + purchased.Count + " purchase(s)");
            OpenIABEventManager.InventoryQueried(new Inventory(purchased));
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (!TestPaid)
            {
                Console.WriteLine("[OpenIAB] purchase of " + sku + " failed: not paid");
                OpenIABEventManager.PurchaseFailed(-1005, "Purchase of " + sku + " was not paid");
                return;
            }
            if (!purchased.Contains(sku)) purchased.Add(sku);
            Console.WriteLine("[OpenIAB] purchase of " + sku + " succeeded (test)");
            OpenIABEventManager.Purchased(new Purchase(sku));
        }
    }
}
