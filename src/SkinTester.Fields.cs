/*
 * Skin test setup: gladiator objects, a fixed config asset with an auto-update flag, a helmet with
 * colors to try, and a material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkinTester
{
    public SkinConfigScriptableObject fixedConfig;
    public GameObject currentGladiator;
    public bool enableFixedConfigAutoUpdate;
    public GameObject helmet;
    public HelmetColorsScriptableObject[] helmetColorToTest;
    public Material instantiatedSkinMaterial;
    public int lastHelmetColor;
    public GameObject originalGladiator;
}
