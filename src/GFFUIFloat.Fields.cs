/*
 * Fields of the partial GFFUIFloat class: a target transform, the main and UI cameras, 2D and 3D
 * offsets, the original scale, a zoom curve and several flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFUIFloat
{
    public bool autoOffsetBuilding;
    public bool floating;
    public bool initialized;
    public bool isTop;
    public Camera mainCamera;
    public RectTransform myRectTransform;
    public Vector2 offset2D;
    public Vector3 offset3D;
    public Vector3 originalScale;
    public Transform target;
    public Camera uiCamera;
    public AnimationCurve zoomModifier;
}

partial class GFFUIFloat
{
    /// <summary>
    /// Static, so a single value is shared by every GFFUIFloat instance instead of one per object.
    /// </summary>
    protected static float m_nextClick;
}
