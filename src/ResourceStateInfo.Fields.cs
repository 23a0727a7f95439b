/*
 * Holds the resource type shown, its icon and value text, the colors for positive and zero
 * quantities, and an autoCheck flag.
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

public partial class ResourceStateInfo
{
    public bool autoCheck;
    public Image icon;
    public Color positiveQuantity;
    public ResourceTypes type;
    public UnityEngine.UI.Text value;
    public Color zeroQuantity;
}
