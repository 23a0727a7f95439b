/*
 * Holds the VIP shop ad button's price object and title text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class VipShopAdButton
{
    public GameObject m_priceText;

    public Text m_titleText;
}
