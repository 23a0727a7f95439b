/*
 * Holds one consumables offer slot: quantity texts, a contents label, its shop button, and one
 * background image for each of the health, experience and training kinds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ConsumablesContentOffer
{
    public Text m_boostesQuantity;

    public Text m_consumablesQuantity;

    public Text m_containsText;

    public Text m_quantity;

    public Image m_expBg;

    public Image m_healthBg;

    public BravoShopItemButton m_shopButton;

    public Image m_trainBg;
}
