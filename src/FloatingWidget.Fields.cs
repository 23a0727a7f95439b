/*
 * Holds a target Transform, a 3D camera, a Vector2 offset and the widget's own RectTransform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class FloatingWidget
{
    public Camera camera3D;
    public RectTransform myRectTransform;
    public Vector2 offset;
    public Transform target;
}
