/*
 * Holds one customization offer slot: three texts for its number of wildcards and its shop button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CustomizeContentOffer
{
    public Text m_numberOfWildcards;

    public Text m_numberOfWildcardsInContent;

    public Text m_numberOfWildcardsInContentWithGraphic;

    public BravoShopItemButton m_shopButton;
}
