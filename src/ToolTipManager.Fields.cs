/*
 * Nine anchor positions form a 3×3 grid: upper, middle and bottom rows by left, center and right
 * columns. The class also holds a canvas, an arrow, a static instance and a pool dictionary keyed
 * by Tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public partial class ToolTipManager
{
    public enum TOOLTIP_POSITION
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}

partial class ToolTipManager
{
    public RectTransform arrow;
    public Canvas canvas;
    public static ToolTipManager instance;
    public Dictionary<Tooltip, Tooltip> pool = new Dictionary<Tooltip, Tooltip>();
}
