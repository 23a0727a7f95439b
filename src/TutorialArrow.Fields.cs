/*
 * Holds the tutorial arrow's image and button, its rect transforms, the HUD and main cameras,
 * cached source and target transforms and a y offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class TutorialArrow
{
    public Image arrow;
    public RebornButton button;
    public RectTransform cached;
    public Camera hudCamera;
    public Camera mainCamera;
    public RectTransform myRectTransform;
    public Transform sourceCachedTransform;
    public Transform targetCachedTransform;
    public float yOffset;
}
