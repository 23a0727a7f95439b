/*
 * Holds a consumable slot's prefab, empty-slot sprite and a SmartCoroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFConsumableSlotBase
{
    public ConsumableItemPrefab itemInfoPrefab;
    public Sprite emptySlot;
    public SmartCoroutine itemCoroutine;
}
