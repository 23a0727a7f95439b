/*
 * Holds a selected flag, an equipable item and a SmartCoroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailSlot
{
    public bool isSelected;
    public EquipableItemData item;
    public SmartCoroutine itemCoroutine;
}
