/*
 * Describes a timed offer with a tier and three Offer variants (cheap, normal and premium), each
 * tied to an in-app product ID and three reward sets. Validate first calls ConfigureDates, which
 * parses the two date strings into the DateTime properties and the Unix-time fields. It then
 * requires valid dates and all three offers to be valid. Offer.IsValid checks its reward sets and
 * looks up its in-app ID through ShopManager.
 */
using System;
using System.Runtime.CompilerServices;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

using Reborn;

using UnityEngine.UI;

using GameSparks.Core;
using static GameSparks.Core.GSData;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static ChestReward;
using static ChestReward.ChestRewardInfo;

[Serializable]
public class OnlineOfferDefinition : CollectionEntry 
{

    public string startDateString;

    public string endDateString;

    public long startDate;

    public long endDate;

    public TierCategory tier;

    public enum TierCategory {

        None,
        Tier1,
        Tier2,
        Tier3

    }
    
    public Offer cheapOffer;

    public Offer normalOffer;

    public Offer premiumOffer;

    /// <summary>
    /// These are set only by ConfigureDates and are left out of JSON, so they keep their default
    /// values until ConfigureDates runs.
    /// </summary>
    [JsonIgnore]
    public DateTime StartDateTime{ get; private set; }
    [JsonIgnore]
    public DateTime EndDateTime { get; private set; }

    [Serializable]
    public class Offer
    {

        private bool CheckValidInAppID()
        {
            Product _product = ShopManager.Instance.GetShopInfoProductById(inAppId);
            if(_product == null) {
                return false;
            }
            return true;
        }

        public string inAppId;

        public ChestReward.ChestRewardInfo featuredRewards;

        public ChestReward.ChestRewardInfo highlightRewards;

        public ChestReward.ChestRewardInfo randomRewards;

        public bool IsValid()
        {
            // All four checks run before they are combined, so the shop lookup happens even when a
            // reward set has already failed.
            bool validFeatured = featuredRewards.AreValid();
            bool validHighlight = highlightRewards.AreValid();
            bool validRandom = randomRewards.AreValid();
            bool validInAppId = CheckValidInAppID();

            if (validFeatured && validHighlight && validRandom && validInAppId)
            {
                return true;
            }

            return false;
        }
    }

    public bool Validate()
    {
        bool isValid = false;
        // The dates are parsed first, and all three offers are checked whatever the date result
        // is.
        bool isDateSetCorrectly = ConfigureDates();

        //VALIDATE CHEAP OFFER
        bool cheapValid = cheapOffer.IsValid();
        bool normalValid = normalOffer.IsValid();
        bool premiumValid = premiumOffer.IsValid();

        if(isDateSetCorrectly)
        if(cheapValid)
        if(normalValid)
        if(premiumValid)
            isValid = true;

        return isValid;

    }

    public bool ConfigureDates()
    {
        DateTime startDateParsed;
        DateTime endDateParsed = DateTime.MinValue;
        // A failed parse leaves the matching property and Unix field unchanged. For example, an
        // unparsable endDateString keeps EndDateTime and endDate at their earlier values.
        bool startDateValid = DateTime.TryParse(startDateString, out startDateParsed);
        bool endDateValid = DateTime.TryParse(endDateString, out endDateParsed);

        if (startDateValid)
        {
            StartDateTime = startDateParsed;
        }
        else
        {
            startDateParsed = DateTime.MinValue;
        }

        if(endDateValid)
        {
            EndDateTime = endDateParsed;
            endDate = endDateParsed.ToUnixTime();
        }

        if (startDateValid)
            {
                startDate = startDateParsed.ToUnixTime();
            }

        // This is true only when both strings parsed, but a string that parsed is still stored
        // even if the other one failed.
        return startDateValid && endDateValid;
    }
}
