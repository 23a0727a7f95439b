/*
 * Gives GladiatorOffersWindowForge three ForgeContentOffer references, one for each offer slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOffersWindowForge
{
    public ForgeContentOffer m_offer1;

    public ForgeContentOffer m_offer2;

    public ForgeContentOffer m_offer3;
}
