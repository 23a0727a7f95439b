// Stand-in for Unity IAP: ProductCollection, the store's products looked up by id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        public Product WithID(string id)
        {
            return m_Products.Find(p => p.definition.id == id || p.definition.storeSpecificId == id);
        }
    }
}
