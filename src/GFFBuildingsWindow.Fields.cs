/*
 * Holds the buildings window's available buildings, a bonus label, construction info rows, a grid
 * parent and tab categories.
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

public partial class GFFBuildingsWindow
{
    public Building[] availableBuildings;
    public UnityEngine.UI.Text bonusText;
    public List<FENLAREXConstructionInfo> constructionsInfo = new List<FENLAREXConstructionInfo>();
    public Transform gridTransform;
    /// <summary>
    /// Starts as an empty array; constructionsInfo also starts empty, so neither is null on a new
    /// instance.
    /// </summary>
    public BuildInfo[] tabsCategories = new BuildInfo[0];
}
