using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferItemsScroll
{
    public bool allScrollsInitilized;

    public RandomItemOptions itemForPathOptions;

    public List<EquipableItemData> itemsData;

    public List<string> itemsPaths;

    public int numberOfDiferentsItems;

    public int numberOfItemsCreatedForThumbnails;

    public ChestReward.ChestRewardInfo offer;

    public bool refreshContent;

    public List<GameObject> scrolls;

    public int testRewardMetalevel;

    public FighterTypes typeOfWeapons;

    public bool useReferencedWeapons;

    public List<string> alredyCreatedObject;

    public List<FeaturedSpecialItemInfo> specialItem;

    public RandomReward randomReward;
}
