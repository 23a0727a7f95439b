/*
 * Declares Building's public fields. They cover name and description keys with a cached name, the
 * xSize and ySize footprint, and flags for selection, dragging, moving and headquarters status.
 * They also hold component references such as the BoxCollider and NavMeshObstacle, task properties
 * that come in Default and TestB pairs, and offsets for the top and bottom selected buttons.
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

public partial class Building
{
    public string descriptionKey;
    public int minHQLevelToUse;
    public Vector3 selectedButtonsTopOffset;
    public BuildingTaskProperty buildTaskPropertyDefault;
    public BuildingTaskProperty buildTaskPropertyTestB;
    public string cachedName;
    public bool canDoActionsWhileUpgrading;
    public bool canMove;
    public BuildingCategories category;
    public bool highlighted;
    public bool isDragging;
    public bool isHeadQuarter;
    public bool isMoving;
    public bool isSelected;
    public bool isSpecial;
    public BoxCollider myBoxCollider;
    public string nameKey;
    public NavMeshObstacle obstacle;
    public string planeForVisualizer;
    public ProductionBuilding production;
    public GameObject scaffolds;
    public string scaffoldsRoute;
    public Vector3 selectedButtonsBottomOffset;
    public AudioClip selectedSound;
    public bool showOnlyWindowButton;
    public GFFTaskProperty taskPropertyDefault;
    public GFFTaskProperty taskPropertyTestB;
    public GameObject updateSignboard;
    public Warehouse wareHouse;
    public int xSize;
    public int ySize;
}
