/*
 * Holds OrbitalObject's rotation settings and touch state: which point to rotate around
 * (rotateCenter), auto rotation, rotation, current, minimum and lerp speeds, axis reversal, the
 * touch axis and hold timer, a cached center, a DragButton and an Animator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OrbitalObject
{
    public enum ObjectRotatePivot { CENTER_OF_MASS, PIVOT, BOUNDS }
    public ObjectRotatePivot rotateCenter;
    public DragButton _btn;
    public bool autoRotation;
    public Vector3 cachedCenter;
    public bool canRotate;
    public float currentSpeed;
    public int holdTimer;
    public bool isTouching;
    public float lerpSpeed;
    public float minSpeedAllowed;
    public Animator myAnimator;
    public bool reverseAxis;
    public float rotationSpeed;
    public Vector2 touchAxis;
}
