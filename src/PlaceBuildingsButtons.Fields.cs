/*
 * Holds the ok and no buttons with the Actions behind them, a secondary Action, the Building they
 * belong to, a 3D offset, the RectTransform and an opened flag.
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

public partial class PlaceBuildingsButtons
{
    public Action m_secondaryAction;
    public Building myBuilding;
    public RectTransform myRectTransform;
    public Action noAction;
    public RebornButton noButton;
    public Vector3 offset3D;
    public Action okAction;
    public RebornButton okButton;
    public bool opened;
}
