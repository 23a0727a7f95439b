/*
 * Keeps what is needed to tie a RectTransform to a world-space point: a Canvas and a Camera, a
 * Transform and a Vector3 anchor, the starting scale and an AnimationCurve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class FixUIPositionToWorldPoint
{
    public Canvas canvas;
    public RectTransform myRectTransform;
    public Vector3 originalScale;
    public Transform tempAnchor;
    public Camera uiCamera;
    public Vector3 worldAnchorPoint;
    public AnimationCurve zoomModifier;
}
