/*
 * Declares public fields for GameOfferHighlightedStatueWindowItems: top and bottom gradient
 * colors, rotation and scale vectors for two highlighted items, their gradients and thumbnails,
 * reward data, item paths and a garbage list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferHighlightedStatueWindowItems
{
    public Color[] bottomColorForGradientByRarity;

    public Vector3 highlightedItem1Rotation;

    public Vector3 highlightedItem1Scale;

    public Vector3 highlightedItem2Rotation;

    public Vector3 highlightedItem2Scale;

    public RandomItemOptions itemForPathOptions;

    public ChestReward.ChestRewardInfo items;

    public Color[] topColorForGradientByRarity;

    public GradientV2[] coloredhighlightedItemsGradient;

    public List<GameObject> garbage = new List<GameObject>();

    public GameOfferItemsCounter guaranteeItems;

    /// <summary>
    /// Like the other lists here, this starts empty rather than null.
    /// </summary>
    public List<string> itemsPath = new List<string>();

    public List<Thumbnail> highlightedItemsThumbnails = new List<Thumbnail>();

    public RandomReward randomReward;
}
