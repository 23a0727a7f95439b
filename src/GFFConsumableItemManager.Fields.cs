/*
 * Holds the consumable prefabs as an array and as a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFConsumableItemManager
{
    public ConsumableItemPrefab[] consumableList;
    /// <summary>
    /// Starts empty; each key maps to one prefab, and Dictionary.Add throws on a duplicate key.
    /// </summary>
    public Dictionary<string, ConsumableItemPrefab> directAccesItemList = new Dictionary<string, ConsumableItemPrefab>();
}
