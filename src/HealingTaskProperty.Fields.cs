/*
 * Healing task settings as arrays of levels, each level a resource cost and a healing time;
 * fighters and heroes get separate arrays.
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

public partial class HealingTaskProperty
{
    public partial class HealingTaskPropertyLevels
    {
        public GFFResourcesCollection cost;
        public float healingTime;
    }
}

public partial class HealingTaskProperty
{
    /// <summary>
    /// Both arrays start empty, so any index throws until they are filled.
    /// </summary>
    public HealingTaskPropertyLevels[] requirements = new HealingTaskPropertyLevels[0];
    public HealingTaskPropertyLevels[] heroRequirements = new HealingTaskPropertyLevels[0];
}
