/*
 * Declares MovingBuildingGrid fields: two per-unit float scales, four UI Text lines, an
 * isAvailable flag with normal and not-available colors, two Transform references and a tintBottom
 * flag.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class MovingBuildingGrid
{
    public float DISTANCE_PER_UNIT;
    public float SIZE_PER_UNIT;
    public Transform bottom;
    public bool isAvailable;
    public UnityEngine.UI.Text line0;
    public UnityEngine.UI.Text line1;
    public UnityEngine.UI.Text line2;
    public UnityEngine.UI.Text line3;
    public Color notAvailableColor;
    public Color originalColor;
    public Transform originalTr;
    public bool tintBottom;
}
