/*
 * Holds an item slot's prefab, button, images, level and rank labels, a SmartCoroutine, and
 * objects to hide when there is no main stat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFItemSlotBase
{
    public EquipableItemPrefab itemInfoPrefab;
    public RebornButton btn;
    public Sprite emptySlot;
    public Image forgeIcon;
    public Text forgeLevel;
    /// <summary>
    /// An array, so any number of objects can be hidden together.
    /// </summary>
    public GameObject[] gameObjectsToDeactivateWhenNoMainStat;
    public SmartCoroutine itemCoroutine;
    public GameObject levelGameobject;
    public Text rang;
    public GameObject rankGameobject;
    public Image type;
}
