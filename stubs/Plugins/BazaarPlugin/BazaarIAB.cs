// Stand-in for the Cafe Bazaar in-app billing plugin (BazaarPlugin): the store knows no product and every purchase fails, so nothing is bought.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BazaarPlugin
{
    public class BazaarSkuInfo
    {
        public string ProductId { get; set; }
        public string Price { get; set; }
    }

    public class BazaarPurchase
    {
    }

    public static class IABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<BazaarPurchase>, List<BazaarSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<BazaarPurchase> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<BazaarPurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void RaiseQueryInventorySucceeded(List<BazaarPurchase> purchases, List<BazaarSkuInfo> skus)
        {
            if (queryInventorySucceededEvent != null)
                queryInventorySucceededEvent(purchases, skus);
        }

        internal static void RaisePurchaseFailed(string error)
        {
            if (purchaseFailedEvent != null)
                purchaseFailedEvent(error);
        }
    }

    public static class BazaarIAB
    {
        private static bool logging;

        /// <summary>
        /// Neither billingSupportedEvent nor billingNotSupportedEvent is ever raised here, unlike
        /// the plugin, which raises one once the billing service answers init.
        /// </summary>
        public static void init(string publicKey)
        {
            Log("init");
        }

        public static void enableLogging(bool shouldEnable)
        {
            logging = shouldEnable;
        }

        // Answers at once: no purchase owned and no product on sale.
        public static void queryInventory(string[] skus)
        {
            Log("queryInventory: " + string.Join(",", skus ?? new string[0]) + " -> no product");
            IABEventManager.RaiseQueryInventorySucceeded(new List<BazaarPurchase>(), new List<BazaarSkuInfo>());
        }

        /// <summary>
        /// Fails at once, inside this call; the plugin opens the store's purchase flow and answers
        /// later.
        /// </summary>
        public static void purchaseProduct(string sku)
        {
            Log("purchaseProduct: " + sku + " -> failed, nothing is bought");
            IABEventManager.RaisePurchaseFailed("Billing is not available");
        }

        private static void Log(string message)
        {
            if (logging)
                Debug.Log("BazaarIAB (stand-in): " + message);
        }
    }
}
