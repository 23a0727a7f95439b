/*
 * Fields of one fighter offer pack: labels for contents, customization, statues and weapons, a
 * weapons image, the buy button, and statue sprites for statueImage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GetNewFighterContentOffer
{
    public Text m_containsText;

    public Text m_customizationText;

    public Text m_statuesText;

    public Image m_weaponsImage;

    public Text m_weaponsText;

    public Image statueImage;

    public BravoShopItemButton m_buybutton;

    public Sprite[] statues;
}
