/*
 * References to a scroll view, its transform and its content, with flags for the horizontal and
 * vertical axes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ScrollFitter
{
    public RectTransform contentTr;
    public bool horizontal;
    public ScrollRect scroll;
    public RectTransform scrollTr;
    public bool vertical;
}
