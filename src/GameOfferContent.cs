/*
 * Serializable collection entry that describes a shop offer: name, window layout, three chest
 * reward variants, savings percentage and background path. Validate returns true and
 * ConfigureLayout does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOfferContent : CollectionEntry
{
    public string offerName;
    public GameOffersWindowLayout windowLayout;
    public ChestReward.ChestRewardInfo offer1;
    public ChestReward.ChestRewardInfo offer2;
    public ChestReward.ChestRewardInfo offer3;

    public int percentageOfSavings;
    public string backgroundImagePath;

    /// <summary>
    /// GameOffer.Initialize checks for UNLOCKCLASS when it decides to add statues.
    /// </summary>
    public enum GameOffersWindowLayout
    {
        HIGHLITEDSTATUECONTENT,
        HIGHLITEDSTATUEBOOSTER,
        ITEMSSCROOL,
        ITEMSSCROLLWITHBOOSTER,
        THREEOFFERS,
        THREEOFFERSCROLL,
        UNLOCKCLASS,
        CUSTOMIZABLE
    }

    public bool Validate()
    {
        var result = true;
        return result;
    }

    public void ConfigureLayout()
    {
    }
}
