/*
 * Declares a BoosterSelectorEntry's ConsumableItemData, a BoosterSelectorWindow reference, display
 * parts, an isAdded flag and a SmartCoroutine; name uses new to hide an inherited member of that
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BoosterSelectorEntry
{
    public new Text name;
    public RebornButton addConsumable;
    public GameObject added;
    public Image bg;
    public ConsumableItemData consumable;
    public Text description;
    public Thumbnail icon;
    public bool isAdded;
    public SmartCoroutine itemCoroutine;
    public BoosterSelectorWindow window;
}
