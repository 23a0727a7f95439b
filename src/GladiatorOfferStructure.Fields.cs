/*
 * Holds the BravoShopItem that one gladiator offer refers to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOfferStructure
{
    public BravoShopItem m_shopItem;
}
