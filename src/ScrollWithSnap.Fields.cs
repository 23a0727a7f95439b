/*
 * Declares the index-change callback type, which takes the new index, and the snapping scroll's
 * settings and state: animation curve and time, child items, distance arrays, position bounds,
 * indices, and drag, readiness and start flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class ScrollWithSnap
{
    public delegate void ScrollIndexChange(int _index);
}

partial class ScrollWithSnap
{
    public AnimationCurve animationCurve;
    public bool avoidPreviousItem;
    public GameObject center;
    public ScrollWithSnapItems[] childs;
    public GameObject content;
    public float[] distance;
    public bool isDragging;
    public bool isScrollReady;
    public float maxPosition;
    public int minIndex;
    public float minPosition;
    public bool neddToCalculate;
    public int previousIndex;
    public float[] realDistance;
    public bool startingAtIndex;
    public int startingIndexAtCenter;
    public float timeToAnimation;
}
