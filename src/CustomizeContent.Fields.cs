/*
 * Holds the three offer slots of a customization offers page, one field each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOffersWindowCustomize
{
    public CustomizeContentOffer m_offer1;

    public CustomizeContentOffer m_offer2;

    public CustomizeContentOffer m_offer3;
}
