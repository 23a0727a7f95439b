// Stand-in for Unity IAP: ProductMetadata, the store's price text for a product (the stand-in store has no prices).
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; } = string.Empty;
    }
}
