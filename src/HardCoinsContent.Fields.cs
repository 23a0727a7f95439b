/*
 * Fields of the hard-coins offers panel: five shop item buttons, m_pack1 to m_pack5, each with its
 * own gems label, and a savings percentage label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOffersWindowHardCoins
{
    public Text m_pack1_gems;

    public Text m_pack2_gems;

    public Text m_pack3_gems;

    public Text m_pack4_gems;

    public Text m_pack5_gems;

    public Text m_savings_percentaje;

    public BravoShopItemButton m_pack1;

    public BravoShopItemButton m_pack2;

    public BravoShopItemButton m_pack3;

    public BravoShopItemButton m_pack4;

    public BravoShopItemButton m_pack5;
}
