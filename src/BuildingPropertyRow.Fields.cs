/*
 * Declares a BuildingPropertyRow's parts: current and next sliders, value, next-value, bonus and
 * message texts, a hammerImg Text, an icon Image and a tooltip key.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class BuildingPropertyRow
{
    public UnityEngine.UI.Slider barCurrent;
    public UnityEngine.UI.Slider barNext;
    public Text bonus;
    public UnityEngine.UI.Text hammerImg;
    public Image icon;
    public Text message;
    public UnityEngine.UI.Text nextValue;
    public string tooltipKey;
    public Text value;
}
