/*
 * Declares AlchemistResourceBar's fields: its Alchemist building, a resource type with icons, name
 * and ratio texts, a slider with its previous value, the ratio, and gold texts and totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AlchemistResourceBar
{
    public Alchemist m_building;
    public Text m_currentResourceQuantity;
    public Text m_goldFromResource;
    public float m_previousSliderValue;
    public int m_ratio;
    public Image[] m_resourceIcons;
    public Text m_resourceName;
    public Text m_resourceRatio;
    public Slider m_resourceSlider;
    public ResourceTypes m_resourceType;
    public int m_totalGold;
}
