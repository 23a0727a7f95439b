/*
 * Fields of a production building's harvest icon: its button, background and icon images, and
 * state flags.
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

public partial class HarvestIcon
{
    public Image bkg;
    public bool buildingBeingUpgraded;
    public bool disableIfNoMinimum;
    public bool floating;
    public Image icon;
    /// <summary>
    /// Four colours, one per named stock state: maximum reached, minimum reached, minimum not
    /// reached, warehouse full.
    /// </summary>
    public Color maxReachedCol;
    public Color minumReachedCol;
    public RebornButton myButton;
    public Color notMinumReachedCol;
    public ProductionBuilding productionBuilding;
    public Color warehouseFullCol;
}
