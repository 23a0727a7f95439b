/*
 * Fields of the partial GFFTooltip class: two flags and a reference to another GFFTooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFTooltip
{
    public bool animated;
    public bool initialized;
    public GFFTooltip lastOpenedTooltip;
}
