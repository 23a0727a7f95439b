using UnityEngine;

public partial class BravoShopItem
{
    public enum ShopItemStore
    {
        GOOGLE,
        ITUNES,
        AMAZON,
        BAZAAR
    }
}
