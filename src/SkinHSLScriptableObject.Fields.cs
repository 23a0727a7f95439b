/*
 * Holds a single SkinManager.SkinHSLConfig, a hue, saturation and lightness set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkinHSLScriptableObject
{
    public SkinManager.SkinHSLConfig skinHSLConfig;
}
