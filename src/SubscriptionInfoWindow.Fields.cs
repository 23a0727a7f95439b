/*
 * Buy, close and OK buttons, a price label, the subscription shop item, its shop window and two
 * open-state flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SubscriptionInfoWindow
{
    public RebornButton buyButton;

    public RebornButton closeButton;

    public bool isOpened;

    public GladiatorShopWindows m_shopWindow;

    public RebornButton okButton;

    public bool openFromStore;

    public Text priceLabel;

    public BravoShopItem subscriptionShopItem;
}
