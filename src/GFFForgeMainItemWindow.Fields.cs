/*
 * Holds the item data picked as the main item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeMainItemWindow
{
    public EquipableItemData selectedItemData;
}
