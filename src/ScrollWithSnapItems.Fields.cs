/*
 * Settings for a snapping item: alpha and scale, each with an on flag, center and border values
 * and a curve, plus its image and scroll object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ScrollWithSnapItems
{
    public AnimationCurve alphaCurve;
    public bool applyAlpha;
    public bool applyScaling;
    public float borderAlpha;
    public float borderScale;
    public float centerAlpha;
    public float centralScale;
    public Image image;
    public AnimationCurve scaleCurve;
    public GameObject scroll;
}
