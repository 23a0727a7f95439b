/*
 * Declares BuildingTaskProperty's levels array and its maxAllowedForHQLevel array, both starting
 * empty. Each BuildingTaskPropertyLevels entry holds an HQ level, a resource collection array, a
 * time and an XP gain.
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

public partial class BuildingTaskProperty
{
    public BuildingTaskPropertyLevels[] levels = new BuildingTaskPropertyLevels[0];
    public int[] maxAllowedForHQLevel = new int[0];
    public partial class BuildingTaskPropertyLevels
    {
        public int hqLevel;
        public GFFResourcesCollection[] resources = new GFFResourcesCollection[0];
        public int time;
        public int xpGain;
    }
}
