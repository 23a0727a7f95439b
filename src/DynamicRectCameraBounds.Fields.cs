/*
 * Declares DynamicRectCameraBounds' public state: width and height limits, two reference
 * positions, a progress value and a list of BoundsSegment.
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

public partial class DynamicRectCameraBounds
{
    public float currentProgress;
    public float maxHeight;
    public Vector3 maxReferencePosition;
    public float maxWidth;
    public float minHeight;
    public Vector3 minReferencePosition;
    public float minWidth;
    /// <summary>
    /// It starts as an empty list, not null, so it can be iterated at once.
    /// </summary>
    public List<BoundsSegment> segments = new List<BoundsSegment>();
}
