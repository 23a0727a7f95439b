/*
 * The snappingPoints are content x positions; springConstant and damping drive the spring pull,
 * lastScreenTouch times the 0.25 s wait, and lastIndex is the index last reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIScrollRectSnap
{
    public RectTransform content;
    public float damping;
    public bool hasRootWindow;
    public int lastIndex;
    public float lastScreenTouch;
    public IScrollIndex rootWindow;
    public ScrollRect scrollRect;
    public float[] snappingPoints;
    public float springConstant;
}
