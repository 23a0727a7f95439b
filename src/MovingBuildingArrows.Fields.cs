/*
 * Declares MovingBuildingArrows fields: two float sizes, an offset, a Building and a Transform
 * reference, and an array of arrow transforms.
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

public partial class MovingBuildingArrows
{
    public float arrowSize;
    /// <summary>
    /// Starts as an empty array rather than null until something is assigned.
    /// </summary>
    public Transform[] arrows = new Transform[0];
    public Building myBuilding;
    public Vector3 offset;
    public Transform originalTr;
    public float squareSize;
}
