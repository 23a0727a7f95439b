/*
 * Holds a city NPC's movement position and a particle object tied to construction. The nested
 * building and idle states each keep a BlinkController.RandomTime range beside a float timing
 * value.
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

public partial class CityNPC
{
    public Vector3 movementPosition;
    public GameObject particlesOnConstruction;
    public partial class BuildingState
    {
        public float choosenTimeToChangePosition;
        public BlinkController.RandomTime timeToChangePosition;
    }
    public partial class IdleState
    {
        public BlinkController.RandomTime timeToBeIdle;
        public float timeToExitIdle;
    }
}
