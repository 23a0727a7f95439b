// Stand-in for Unity IAP: ProductType, how a product may be bought.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
