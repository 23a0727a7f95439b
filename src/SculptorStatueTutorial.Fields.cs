/*
 * Holds one setting for the statue tutorial: an OrbManager orb color.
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

public partial class SculptorStatueTutorial
{
    public OrbManager.OrbColor orbColor;
}
