/*
 * Holds the armory window's references: the Armory and its Building, level and capacity labels, an
 * empty-slot prefab and a filled-slot template, the grid parent, scroll rect and slot list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFArmoryWindow
{
    public Armory armory;
    public Text armoryLevel;
    public Text capacity;
    public GFFEmptySlot emptyPrefab;
    public GFFSlotArmory filledTemplate;
    public Transform gridTransform;
    public int itemsToShowThumbnailInOpen;
    public int lastLevelIdx;
    public Building myBuilding;
    public RectTransform scrollRect;
    public List<GFFSlotUI> slots;
}
