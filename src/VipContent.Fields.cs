/*
 * Holds the VIP offers window's opened flag, price text, subscription button, shop item and shield
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOffersWindowVip
{
    public bool m_isOpened;

    public Text m_price;

    public RebornButton m_subscriptionButton;

    public BravoShopItem m_subscriptionItem;

    public GameObject m_subscriptionShield;
}
