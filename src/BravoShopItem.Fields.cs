/*
 * Declares BravoShopItem's store enum and its settings: purchase, offer, subscription, consumable
 * and unique-id flags, a hard-coin payment flag, a tab name, an in-game item name, and premium
 * product ids for Amazon, Android, Bazaar and iTunes.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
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

    public bool canBePurchased;

    public bool consumable;

    public string includeInThisTab;

    public string inGameItemName;

    public bool isHardCoinsPayment;

    public bool isNewOffer;

    public bool isOffer;

    public bool isSubcription;

    public string premiumAmazonProductId;

    public string premiumAndroidProductId;

    public string premiumBazaarProductId;

    public string premiumItunesProductId;

    public bool hasUniqueId;
}
