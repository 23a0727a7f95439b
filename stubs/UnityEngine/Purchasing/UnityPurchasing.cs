// Stand-in for Unity IAP: UnityPurchasing, starts the stand-in store with the configured products, none owned.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Product ids the stand-in store lets be bought. Empty: every purchase fails, nothing is bought
        /// unless a test adds an id here.
        /// </summary>
        public static readonly HashSet<string> TestPurchasableProductIds = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
                products.Add(new Product(definition));
            var store = new StandInStore(listener, products);
            listener.OnInitialized(store, store);
        }
    }
}
