/*
 * Holds the loot item's quantities, lower and upper clamps, rarity curve and the two rarities
 * rarity1 and rarity2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ResourcesPackLootItem
{
    public int lowerClamp;
    public int upperClamp;
    public int[] quantities;
    public CurveScriptableObject rarityCurve;
    public Rarity rarity1;
    public Rarity rarity2;
}
