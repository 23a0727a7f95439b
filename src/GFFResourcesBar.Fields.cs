/*
 * Fields of the partial GFFResourcesBar class: a slider, an icon, a label, a current quantity, a
 * resource type, an audio clip and a DOTween tweener.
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

public partial class GFFResourcesBar
{
    public Slider bar;
    public int currentQuantity;
    public Image icon;
    public AudioClip increaseStep;
    public UnityEngine.UI.Text label;
    public Tweener tweener;
    public ResourceTypes type;
}
