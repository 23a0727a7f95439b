/*
 * Holds the secondary-items window's info bar, Forge building, main item and chosen items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeSecondaryItemsWindow
{
    public GFFForgeItemForgedWindowInfoBar bar;
    public Forge forgeBuilding;
    public EquipableItemData mainItem;
    public List<EquipableItemData> selectedItems;
    public List<GFFForgeSecondaryItem> selectedItemsForged;
}
