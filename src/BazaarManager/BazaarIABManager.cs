/*
 * Wraps the Bazaar in-app billing plugin for the game's shop. Init stores the shop items, starts
 * the plugin with the key and logging settings, sends an inventory query for every item that has a
 * Bazaar product id, and subscribes handlers to the plugin's static events. The query-success
 * handler stores the returned SKU list, which GetSkuInfo and GetPrice then search by product id.
 * The query-failure handler resends the query until a retry limit is reached. Buy only starts a
 * purchase once a query has been sent and no other purchase is pending, and the purchase result
 * handlers clear that pending flag.
 */
using BazaarPlugin;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BazaarManager
{
    public partial class BazaarIABManager : MonoBehaviour
    {
        /// <summary>
        /// Keeps the manager alive across scene loads so the event handlers and the cached SKU list
        /// survive scene changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Awake()
        {
            DontDestroyOnLoad(this);
        }
      
      
        /// <summary>
        /// Call this before Buy or the price lookups; shopItems is kept so that a failed query can
        /// be resent with the same list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(List<BravoShopItem> _shopItems)
        {
            shopItems = _shopItems;
            BazaarIAB.init(key);
            BazaarIAB.enableLogging(logs);
            QueryInventory(shopItems);
            IABEventManager.billingSupportedEvent += new System.Action(BillingSupportedEvent);
            IABEventManager.billingNotSupportedEvent += new System.Action<string>(BillingNotSupportedEvent);
            IABEventManager.queryInventorySucceededEvent += new System.Action<List<BazaarPurchase>, List<BazaarSkuInfo>>(QueryInventorySucceededEvent);
            IABEventManager.queryInventoryFailedEvent += new System.Action<string>(QueryInventoryFailedEvent);
            IABEventManager.purchaseSucceededEvent += new System.Action<BazaarPurchase>(PurchaseSucceededEvent);
            IABEventManager.purchaseFailedEvent += new System.Action<string>(PurchaseFailedEvent);
            IABEventManager.consumePurchaseSucceededEvent += new System.Action<BazaarPurchase>(ConsumePurchaseSucceededEvent);
            IABEventManager.consumePurchaseFailedEvent += new System.Action<string>(ConsumePurchaseFailedEvent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDestroy()
        {
            // Removing a newly built delegate works because delegate equality compares target and
            // method, so it matches the one added in Init; without this the static events would
            // keep calling into a destroyed component.
            IABEventManager.billingSupportedEvent -= new System.Action(BillingSupportedEvent);
            IABEventManager.billingNotSupportedEvent -= new System.Action<string>(BillingNotSupportedEvent);
            IABEventManager.queryInventorySucceededEvent -= new System.Action<List<BazaarPurchase>, List<BazaarSkuInfo>>(QueryInventorySucceededEvent);
            IABEventManager.queryInventoryFailedEvent -= new System.Action<string>(QueryInventoryFailedEvent);
            IABEventManager.purchaseSucceededEvent -= new System.Action<BazaarPurchase>(PurchaseSucceededEvent);
            IABEventManager.purchaseFailedEvent -= new System.Action<string>(PurchaseFailedEvent);
            IABEventManager.consumePurchaseSucceededEvent -= new System.Action<BazaarPurchase>(ConsumePurchaseSucceededEvent);
            IABEventManager.consumePurchaseFailedEvent -= new System.Action<string>(ConsumePurchaseFailedEvent);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReloadQueryInventory(List<BravoShopItem> _shopItemList)
        {
            // Skips the query once any SKU info has arrived; a null or empty list sends a new
            // query.
            if (skusInfo != null && skusInfo.Count > 0)
                return;
            QueryInventory(_shopItemList);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueryInventory(List<BravoShopItem> _shopItemList)
        {
            // Items without a Bazaar product id are left out; for three items where one id is
            // empty, two ids are sent.
            List<string> stringList = new List<string>();
            foreach (BravoShopItem shopItem in _shopItemList)
            {
                string productid = shopItem.premiumBazaarProductId;
                if (!string.IsNullOrEmpty(productid))
                    stringList.Add(productid);
            }
            BazaarIAB.queryInventory(stringList.ToArray());
            // Set as soon as the query is sent, not when it succeeds, so Buy is allowed before any
            // prices are known.
            queryInventoryRegistered = true;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Buy(string id)
        {
            // A purchase is ignored before any inventory query, and while an earlier purchase is
            // still waiting for its success or failure event.
            if (!queryInventoryRegistered)
                return;
            if (buying) return;
            buying = true;
            GameFSM.Instance.SkipInitializationWhenReturningFromBackground(60f);
            BazaarIAB.purchaseProduct(id);
        }
      
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BazaarSkuInfo GetSkuInfo(string id)
        {
            // Linear search that returns the first entry whose ProductId matches, or null when no
            // inventory has arrived or the id is not in it.
            if (skusInfo == null)
                return null;
            int index = 0;
            while (index < skusInfo.Count)
            {
                if (skusInfo[index].ProductId == id)
                    return skusInfo[index];
                ++index;
            }
            return null;
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrice(string id)
        {
            // Gives an empty string rather than null when inventory is missing or the id is
            // unknown.
            if (skusInfo != null)
            {
                BazaarSkuInfo bazaarSkuInfo = skusInfo.Find(x => x.ProductId == id);
                if (bazaarSkuInfo != null)
                    return bazaarSkuInfo.Price;
            }
            return string.Empty;
        }
       
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BillingSupportedEvent()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BillingNotSupportedEvent(string obj)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueryInventorySucceededEvent(List<BazaarPurchase> arg1, List<BazaarSkuInfo> arg2)
        {
            // Replaces the whole cached list; the purchases passed in arg1 are not used here.
            skusInfo = arg2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueryInventoryFailedEvent(string obj)
        {
            // Retries stop once the counter reaches attemptsToQuerySkus; with a limit of 3, the
            // first three failures resend the query and the fourth does nothing.
            if (_attemptsToQuerySkus >= attemptsToQuerySkus)
                return;
            this.QueryInventory(shopItems);
            ++this._attemptsToQuerySkus;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PurchaseSucceededEvent(BazaarPurchase obj)
        {
            // Clearing buying lets the next Buy call through.
            buying = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PurchaseSuccededEventEditor(string productId)
        {
            buying = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PurchaseFailedEvent(string obj)
        {
            buying = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConsumePurchaseSucceededEvent(BazaarPurchase obj)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConsumePurchaseFailedEvent(string obj)
        {
        }
    }
}
