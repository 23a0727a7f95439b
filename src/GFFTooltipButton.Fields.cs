/*
 * Fields of the partial GFFTooltipButton class: a button, an enabled flag, a sound and a seconds
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFTooltipButton
{
    public RebornButton btn;
    public float secondsToEnable;
    public bool tooltipEnabled;
    public AudioClip tooltipSound;
}
