/*
 * Fields of the isometric camera: its own transform, the target transform, and a stored original Z
 * value for the 3D camera.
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

public partial class IsometricCamera
{
    public Transform myTransform;
    public float originalZ3DCameraValue;
    public Transform targetTransform;
}
