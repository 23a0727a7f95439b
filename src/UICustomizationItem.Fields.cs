/*
 * Holds a customization item's state: an amount and its number text, bottle and liquid images with
 * their sprite arrays, a bottle type, tint reward data, a gradient and tint colour, and hard-coin
 * and setup flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UICustomizationItem
{
    public int m_amount;
    public GameObject m_bottleGroup;
    public Image m_bottleImage;
    public Sprite[] m_bottleSprites;
    public TintType m_bottleType;
    public TintReward m_data;
    public GradientV2 m_gradient;
    public GameObject m_hardCoinGroup;
    public bool m_isHardCoin;
    public bool m_isSetup;
    public Image m_liquidImage;
    public Sprite[] m_liquidSprites;
    public Text m_numberText;
    public bool m_showNumber;
    public Color m_tint;
}
