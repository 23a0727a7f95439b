/*
 * One stat row: its type and value, plus an image and texts for name, value and bonus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class StatDetail
{
    public Text bonusText;
    public Image statImg;
    public Text statTxt;
    public StatType statType;
    public float value;
    public Text valueTxt;
}
