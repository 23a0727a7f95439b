/*
 * Holds what the selected-building window shows: the building and its title image, build costs,
 * error text and group, property rows built from a reference row, a hard-currency button and a
 * multi-resource button, each as a prefab with an anchor and an instance, and one Sprite per
 * building or resource type.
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

public partial class GFFBuildingSelectedWindow
{
    /// <summary>
    /// Starts as an empty array, so its Length is 0 until costs are assigned.
    /// </summary>
    public GFFResourcesCollection[] buildCosts = new GFFResourcesCollection[0];
    public UnityEngine.UI.RawImage buildingImg;
    public bool canCreateTask;
    public UnityEngine.UI.Text canUpgradeError;
    public Sprite caravanSp;
    public Sprite clanBuildingSp;
    public UnityEngine.GameObject errorGrp;
    public Sprite expSprite;
    public Sprite forgeSp;
    public Sprite gladiatorSp;
    public Transform hardButtonAnchor;
    /// <summary>
    /// The instance and prefab fields share one type, so the prefab reference stays separate from
    /// any object held as the instance.
    /// </summary>
    public GFFBuyHardButton hardButtonInstance;
    public GFFBuyHardButton hardButtonPrefab;
    public Sprite infirmarySp;
    public Sprite ironSp;
    public bool isMaxLevel;
    public Transform multiResourceButtonAnchor;
    public GFFMultiResourceButton multiResourcesButtonInstance;
    public GFFMultiResourceButton multiResourcesButtonPrefab;
    public Building myBuilding;
    public BuildingPropertyRow referenceSlate;
    public Sprite residenceSp;
    /// <summary>
    /// Starts empty rather than null on a new instance.
    /// </summary>
    public List<BuildingPropertyRow> rowsList = new List<BuildingPropertyRow>();
    public Sprite sculptorSp;
    public Sprite stoneSp;
    public Sprite storehouseSp;
    public float time;
    public UnityEngine.UI.Text title;
    public BuildingTooltipButton tooltip;
    public Sprite weaponsSp;
    public Sprite woodSp;
}
