/*
 * Holds the headquarters window's default unlock row, scroll fitter, unlock group and unlock rows.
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

public partial class GFFHeadquarterSelectedWindow
{
    public GFFUnlockHqBuilding defaultUnlockBuilding;
    public ScrollFitter scrollFitter;
    public UnityEngine.GameObject unlockGrp;
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public List<GFFUnlockHqBuilding> unlocksHqBuildings = new List<GFFUnlockHqBuilding>();
}
