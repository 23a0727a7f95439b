/*
 * Inputs for loot table tests: the table, roll count, rarity, metalevel, a tag and a tag-only
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class TestLootTable
{
    public string itemsTag;
    public RandomReward lootTable;
    public Rarity rarity;
    public int rewardMetalevel;
    public int rolls;
    public bool tagOnly;
}
