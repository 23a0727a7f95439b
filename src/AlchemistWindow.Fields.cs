/*
 * Declares AlchemistWindow's fields: a list of AlchemistResourceBar rows, the Alchemist building,
 * a convert button, gold counts with their Text fields, and a color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AlchemistWindow
{
    public List<AlchemistResourceBar> resources;
    public Color greenColor;
    public Alchemist m_building;
    public RebornButton m_convertButton;
    public int m_currentGold;
    public int m_goldStorage;
    public Text m_goldTotal;
    public Text m_goldTotalToSum;
    public int m_totalGold;
}
