/// <summary>
/// What ShopManager.OpenShopWindows shows.
/// </summary>
public enum ShopOpenModes
{
    REGULAR,
    VIP,
    GEMS,
    OFFER
}
