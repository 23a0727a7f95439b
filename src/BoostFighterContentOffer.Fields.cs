/*
 * Declares BoostFighterContentOffer's two texts, buy button, guarantee-items template, a sprite,
 * and a garbage list of GameObjects that starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BoostFighterContentOffer
{
    public Text m_containsText;

    public Text m_expBooksText;

    public List<GameObject> garbage = new List<GameObject>();

    public BravoShopItemButton m_buybutton;

    public GuaranteeItemsInModule m_itemsGuaranteeTemplate;

    public Sprite m_multicolorItems;
}
