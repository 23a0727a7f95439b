/*
 * Declares GameOfferItemsScrollLayoutContent's public fields: quantity texts and images, the
 * reward info and items shown, two randomized content views, a guarantee counter, and highlighted
 * booster and statue views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferItemsScrollLayoutContent
{
    public GameObject guaranteeContent;

    public Text hardCoinsQuantity;

    public List<ChestReward.ItemOrLootTable> itemsShown = new List<ChestReward.ItemOrLootTable>();

    public ChestReward.ChestRewardInfo offerContent;

    public GameObject plus;

    public Text statueQuantity;

    /// <summary>
    /// content and contenWithGems are two separate references of the same type,
    /// GameOfferWindowContentRandomized.
    /// </summary>
    public GameOfferWindowContentRandomized content;

    public GameOfferWindowContentRandomized contenWithGems;

    public List<GameObject> garbage = new List<GameObject>();

    public GameOfferItemsCounter guaranteeItems;

    public Image helmetImage;

    public GameOfferHighlightedStatueWindowBooster highlightedBooster;

    public GameOfferWindowHighlightedStatueCentralStatue highlightedStatue;
}
