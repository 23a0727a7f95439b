/*
 * Holds three Text labels for an offer's forge stone and wildcard counts, and its shop button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ForgeContentOffer
{
    public Text m_numberOfForgeStonesInContent;

    public Text m_numberOfForgeStonesInContentWithGraphic;

    public Text m_numberOfForgeWildcardsInContent;

    public BravoShopItemButton m_shopButton;
}
