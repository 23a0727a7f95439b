/*
 * Holds a button, type image, city fighter, equipable flag and consumable item prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailConsumableSelect
{
    public RebornButton btn;
    public Image consumableTypeSprite;
    public CityFighter fighter;
    public bool isEquipable;
    public ConsumableItemPrefab itemPrefab;
}
