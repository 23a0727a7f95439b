/*
 * Holds the UI of one consumable entry: its item data, icon, description, background, booster
 * marker and add button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ConsumableDeveloperInfo
{
    public RebornButton addConsumable;
    public Image bg;
    public GameObject booster;
    public ConsumableItemData consumable;
    public Text description;
    public Thumbnail icon;
}
