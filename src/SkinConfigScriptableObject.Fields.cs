/*
 * Holds a single SkinManager.SkinConfig value in its one field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkinConfigScriptableObject
{
    public SkinManager.SkinConfig skinConfig;
}
