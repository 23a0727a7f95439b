/*
 * Holds a forge experience bar: a slider for current and a slider for gained experience, text
 * labels, a next-level object and two colors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeExperienceBar
{
    public Color colorForMaxLevel;
    public Text currentExp;
    public Slider exp;
    public Slider expToGain;
    public Text expToSum;
    public GameObject nextLevel;
    public Text nextLevelExp;
    public Color normalColor;
}
