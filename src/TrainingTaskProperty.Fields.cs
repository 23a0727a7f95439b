/*
 * Describes a training task's requirements as an array of entries, each giving a cost range and a
 * time range from a minimum to a maximum.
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

public partial class TrainingTaskProperty
{
    public partial class TaskBaseRequirements
    {
        public GFFResourcesCollection maxCost;
        public float maxTime;
        public GFFResourcesCollection minCost;
        public float minTime;
    }
}

public partial class TrainingTaskProperty
{
    /// <summary>
    /// Starts as an empty array, not null.
    /// </summary>
    public TaskBaseRequirements[] requirements = new TaskBaseRequirements[0];
}
