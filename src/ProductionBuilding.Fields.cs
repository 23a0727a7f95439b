/*
 * Holds ProductionBuilding's resource type, its per-level data (an empty array rather than null at
 * first), the current production Task, and the minimum progress value with reached flags.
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

public partial class ProductionBuilding
{
    public Task<TaskTypes> currentproductionTask;
    public bool maximumReached;
    public float minimumProgress;
    public bool minimumReached;
    public ProductionBuildingLevel[] productionLevels = new ProductionBuildingLevel[0];
    public ResourceTypes resource;
}
