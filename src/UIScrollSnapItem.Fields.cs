/*
 * Curves sampled by the x offset from centerLine give the scale, lerped from minScale to maxScale,
 * and the alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIScrollSnapItem
{
    public AnimationCurve alphaCurve;
    public GameObject centerLine;
    public Graphic image;
    public float maxScale;
    public float minScale;
    public AnimationCurve scaleCurve;
}
