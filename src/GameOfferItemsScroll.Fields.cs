/*
 * Declares GameOfferItemsScroll's public fields: initialization and refresh flags, item data and
 * path lists, two counters, the reward info being shown, scroll objects, a weapon type, a
 * metalevel value and special items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferItemsScroll
{
    public bool allScrollsInitilized;

    public RandomItemOptions itemForPathOptions;

    public List<EquipableItemData> itemsData = new List<EquipableItemData>();

    public List<string> itemsPaths = new List<string>();

    public int numberOfDiferentsItems;

    public int numberOfItemsCreatedForThumbnails;

    public ChestReward.ChestRewardInfo offer;

    public bool refreshContent;

    public List<GameObject> scrolls = new List<GameObject>();

    public int testRewardMetalevel;

    public FighterTypes typeOfWeapons;

    public bool useReferencedWeapons;

    /// <summary>
    /// Like the other lists in this class, this starts empty rather than null.
    /// </summary>
    public List<string> alredyCreatedObject = new List<string>();

    public List<FeaturedSpecialItemInfo> specialItem = new List<FeaturedSpecialItemInfo>();

    public RandomReward randomReward;
}
