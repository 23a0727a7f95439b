/*
 * Names the orb color and size an OrbReward stands for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class OrbReward
{
    public OrbManager.OrbColor orbColor;
    public OrbManager.OrbSize orbSize;
}
