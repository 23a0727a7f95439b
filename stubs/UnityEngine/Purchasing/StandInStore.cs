// Stand-in for Unity IAP: the store behind UnityPurchasing; unpaid, a purchase fails unless a test allowed its product id.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener m_Listener;

        public StandInStore(IStoreListener listener, List<Product> products)
        {
            m_Listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !UnityPurchasing.TestPurchasableProductIds.Contains(product.definition.id))
            {
                Debug.Log("Stand-in store: purchase of " + (product == null ? "null" : product.definition.id) + " not made (unpaid)");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            // Whether the listener answers Complete or Pending, nothing follows from it here.
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// Does nothing here, while Unity IAP finishes a purchase left Pending with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Nothing is owned, so nothing is restored.
            callback(false);
        }
    }
}
