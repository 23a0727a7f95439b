/*
 * Placement data: HUD camera, own RectTransform, camera corners, a border offset and an arrow
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class Tooltip
{
    public Vector2 cameraBorderOffset;
    public Vector2 cameraBottomLeftCorner;
    public Vector2 cameraTopRightCorner;
    public Camera hudCamera;
    public RectTransform myRectTransform;
    public bool showArrow;
}
