/*
 * Fields of a shop item button: its BravoShopItem, buy button, name, price and reward labels, an
 * offer image, and two disabling flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorHeroesShopItemButton
{
    public RebornButton buyButton;

    public bool disabledIfBuyed;

    public bool disabledSubscriptionsInAndroid;

    public Text nameText;

    public Text priceText;

    public Text rewardText;

    public BravoShopItem shopItem;

    public Image offerSp;
}
