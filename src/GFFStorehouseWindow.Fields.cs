/*
 * Fields of the partial GFFStorehouseWindow class: the storehouse and its building, capacity and
 * level texts, a grid and a scroll area, an empty-slot prefab, a filled-slot template, the slot
 * list, a booster conflict window and two counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFStorehouseWindow
{
    public Transform gridTransform;
    public GFFStorehouseConflictWindow boosterConflictWindow;
    public Text capacity;
    public GFFEmptySlot emptyPrefab;
    public GFFConsumableStorehouseSlotBase filledTemplate;
    public int itemsToShowThumbnailInOpen;
    public int lastLevelIdx;
    public Building myBuilding;
    public RectTransform scrollRect;
    public List<GFFSlotUI> slots;
    public Storehouse storeHouse;
    public Text storehouseLevel;
}
