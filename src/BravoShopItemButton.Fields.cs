/*
 * Declares BravoShopItemButton's BravoShopItem, its buy button, name, price and reward texts, an
 * offer Image, and three behaviour flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BravoShopItemButton
{
    public bool disabledIfBuyed;

    public bool disabledSubscriptionsInAndroid;

    public Text nameText;

    public Text priceText;

    public Text rewardText;

    public bool sendAnalitycsWhenTryToBuy;

    public BravoShopItem shopItem;

    public RebornButton buyButton;

    public Image offerSp;
}
