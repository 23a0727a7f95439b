/*
 * A canvas scaler and a panel, the last safe area seen, and test-mode margins with their enabling
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class SetCanvasBounds
{
    public CanvasScaler canvasScaler;
    public Rect lastSafeArea;
    public RectTransform panel;
    public float testBottomMargin;
    public float testHorizontalMargin;
    public bool testModeEnabled;
}
