/*
 * Holds a segment's two end points, pointA and pointB, and a tangent vector, all as public Vector3
 * fields.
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

public partial class AbstractCameraBounds
{
    public partial class BoundsSegment
    {
        public Vector3 pointA;
        public Vector3 pointB;
        public Vector3 tangent;
    }
}
