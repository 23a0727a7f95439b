/*
 * Loot item fields: a loot table, a fixed rarity, chanesAndQuantity entries and cached weights.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class ScrapPackLootItem
{
    public MonoBehaviour lootTable;
    public Rarity fixedRarity;
    public ScarpPackChancesQuantity[] chanesAndQuantity;
    private float[] cacheWeights;
}
