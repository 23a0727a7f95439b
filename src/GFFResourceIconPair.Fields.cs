/*
 * Fields of the partial GFFResourceIconPair class: an icon, a quantity label, an outline, default
 * and no-money colors for the fill and the border, and two flags.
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

public partial class GFFResourceIconPair
{
    public bool autoCheck;
    public Color defaultBorderColor;
    public Color defaultColor;
    public Image iconSprite;
    public bool initialized;
    public Color noMoneyBorderColor;
    public Color noMoneyColor;
    public UnityEngine.UI.Outline outline;
    public UnityEngine.UI.Text quantityLabel;
}
