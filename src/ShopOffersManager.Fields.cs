/*
 * Offer manager state: a configure callback type, a static instance and day lookup, the bought
 * offer's id, campaign id and content, the current special offer and starter pack, a reward
 * generator and all offers.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class ShopOffersManager
{
    public delegate void OfferConfigure();

    private static Dictionary<string, int> dayOfTheWeekDictionary;

    private static ShopOffersManager instance;

    public string m_bougthOfferConsumeCampaingId;

    public ChestReward.ChestRewardInfo m_bougthOfferContent;

    public string m_bougthOfferId;

    public GameOffer m_currentSpecialOffer;

    public GameOffer m_currentStarterPack;

    /// <summary>
    /// Starts with Monday and ends with Sunday, unlike the DayOfWeek enum, which numbers Sunday as
    /// 0.
    /// </summary>
    private DayOfWeek[] m_daysOfTheWeek = { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };

    public ChestRewardGenerator m_rewardGenerator;

    public List<OnlineOfferDefinition> m_totalOffers = new List<OnlineOfferDefinition>();
}
