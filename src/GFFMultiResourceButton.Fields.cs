/*
 * Public fields of the partial GFFMultiResourceButton class: the buy and free-buy buttons, a
 * callback taking a bool, colors, a disabled material, display flags, a seconds value and the
 * resource icon pairs.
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

public partial class GFFMultiResourceButton
{
    public UnityEngine.UI.Text buttonTitle;
    public RebornButton buyButton;
    public Action<bool> buyCallback;
    public RebornButton buyFreeButton;
    public bool deactivateBgWithNoResources;
    public Material disabledMaterial;
    public Color hardColor;
    public bool isFree;
    public Color normalColor;
    /// <summary>
    /// Starts as an empty array rather than null, so a loop over it runs zero times until pairs are
    /// assigned.
    /// </summary>
    public GFFResourceIconPair[] resourceIconPairs = new GFFResourceIconPair[0];
    public float seconds;
    public bool showWithZeroQuantity;
    public UnityEngine.UI.Text time;
    public string titleKey;
}
