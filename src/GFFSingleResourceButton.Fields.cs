/*
 * Fields of the partial GFFSingleResourceButton class: a button and its image, a cost with its
 * label and icon, can-buy and can't-buy colors, a context string, an isBuying flag and a callback
 * taking a bool and an int.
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

public partial class GFFSingleResourceButton
{
    public Image btnImg;
    public Action<bool, int> callback;
    public Color canBuyColor;
    public Color cantBuyColor;
    public string context;
    public GFFResourcesCollection cost;
    public UnityEngine.UI.Text costLabel;
    public bool isBuying;
    public Image resourceIcon;
    public RebornButton uiButton;
}
