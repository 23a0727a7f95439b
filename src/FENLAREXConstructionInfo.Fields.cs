/*
 * Holds a building panel's fields: name, icon, background and clock images, build and tooltip
 * buttons, info Text fields, enable and disable objects with a disabled material, four resource
 * icon pairs, string keys with an HQ label, and resource collections.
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

public partial class FENLAREXConstructionInfo
{
    public Image background;
    public RebornButton buildButton;
    public Text buildName;
    public Building building;
    public Image clock;
    public UnityEngine.GameObject disable;
    public Material disabledMaterial;
    public UnityEngine.GameObject enable;
    public GFFResourceIconPair gold;
    public Image iconBuild;
    public Text infoHowManyHave;
    public UnityEngine.UI.Text infoTime;
    public GFFResourceIconPair iron;
    public string keyHqRequired;
    public string keyMaxReached;
    public string keyOF;
    public Text labelHqRequired;
    /// <summary>
    /// Starts as an empty array, not null.
    /// </summary>
    public GFFResourcesCollection[] resourceCollection = new GFFResourcesCollection[0];
    public GFFResourceIconPair stone;
    public BuildingTooltipButton tooltip;
    public GFFResourceIconPair wood;
}
