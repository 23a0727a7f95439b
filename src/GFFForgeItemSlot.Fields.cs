/*
 * Holds a forge item slot's images, icon, info button, item data and prefab, a SmartCoroutine, and
 * sprites for empty and selected states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeItemSlot
{
    public Image background;
    public Image border;
    public GameObject content;
    public GameObject cross;
    public Sprite emptySlot;
    public Thumbnail icon;
    public RebornButton infoButton;
    public GameObject isEspecial;
    public EquipableItemData item;
    public SmartCoroutine itemCoroutine;
    public EquipableItemPrefab itemInfoPrefab;
    public Sprite itemSelectedBorder;
    public Image statImg;
    public Text value;
}
