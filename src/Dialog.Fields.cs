/*
 * Holds a dialog's placement: a preferred position, an arrow pointer with an offset correction, a
 * background, and an optional transform to follow at a set distance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class Dialog
{
    public enum DialogPosition
    {
        /// <summary>
        /// AUTO is the first value, so an unset dialogPosition is AUTO.
        /// </summary>
        AUTO,
        UP,
        DOWN,
        LEFT,
        RIGHT,
        UPPER_LEFT,
        UPPER_RIGHT,
        LOWER_LEFT,
        LOWER_RIGHT
    }
}

partial class Dialog
{
    public Vector2 arrowOffsetCorrection;
    public Image backgroundParent;
    public DialogPosition dialogPosition;
    /// <summary>
    /// False until set, so the dialog does not follow transformToFollow by default.
    /// </summary>
    public bool followTransform;
    public float offsetFollowDistance;
    public Image pointer;
    public Transform transformToFollow;
}
