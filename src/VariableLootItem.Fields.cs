/*
 * Holds a loot item's chance array and a zero-based flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class VariableLootItem
{
    public bool zeroBased;
    public float[] chances;
}
