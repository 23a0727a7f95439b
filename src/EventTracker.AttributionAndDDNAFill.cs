/*
 * Builds analytics events for the DeltaDNA SDK and sends install-attribution and purchase events
 * to AppsFlyer. It also answers gameplay questions: whether the player can build, can start
 * combat, and how many story and random missions are open. Each DDNA event is a GameEvent that is
 * filled with params, sometimes through FillUserInfo or the resource fill helpers, and then handed
 * to a new DDNADesignEvent. The resource helpers walk every ResourceTypes value except XP and
 * write one param per type under a readable label. StoryMissionsInNormalDifficulty also recomputes
 * the shared playerMissionCount field, so GetMissionPlayedCount only reflects the last call to it,
 * for example the one made inside CanCombat.
 */
using UnityEngine;
using DeltaDNA;
using System;
using System.Collections.Generic;
using System.Linq;
using static GameProgress;
using Reborn.TaskManaging;
using System.Runtime.CompilerServices;

public partial class EventTracker : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OrbsResourceEvent(OrbCollection orbs, ResourcesEventsTypes _type, string _itemId, bool _source)
    {
        // The orb quantity is the amount in both directions; _source only decides whether it lands
        // in productsReceived or productsSpent.
        var key = orbs.quantity;

        // When logToDDNA is false the method adds nothing and creates no event.
        if (logToDDNA)
        {
            GameEvent ddnaEvent = new GameEvent("transaction");
            string transactionType = _source ? "ADD" : "REMOVE";
            Product products;

            // A true _source means orbs were gained. The opposite list param still gets an empty
            // Product, so both keys are present either way.
            if (_source)
            {
                products = new Product().AddVirtualCurrency(orbs.GetKey(), "GRIND", key);
                ddnaEvent.AddParam("productsReceived", products);
                ddnaEvent.AddParam("productsSpent", new Product());
            }
            else
            {
                products = new Product().AddVirtualCurrency(orbs.GetKey(), "GRIND", key);
                ddnaEvent.AddParam("productsSpent", products);
                ddnaEvent.AddParam("productsReceived", new Product());
            }

            // The ResourcesEventsTypes value itself is passed as the transactionID.
            ddnaEvent.AddParam("transactionID", _type);
            ddnaEvent.AddParam("transactionType", transactionType);
            // FillUserInfo takes the event by ref and adds the shared user params before the item
            // name is attached.
            FillUserInfo(ref ddnaEvent);
            ddnaEvent.AddParam("transactionName", _itemId);
            // The finished event goes into a new DDNADesignEvent, and that instance is not stored
            // anywhere here.
            new DDNADesignEvent(ddnaEvent);
        }
    }
    
    #region AppsFlyer Events
    /// <summary>
    /// Sends the given event name with the single value pair Complete = "true".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void TrackAppsFlyerEvent(string _eventName)
    {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("Complete", "true");
        AppsFlyer.trackRichEvent(_eventName, eventValue);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void TrackAppsFlyerEventWithRevenue(BravoShopItem _item , string _receipt , string _transactionId)
    {
        // A null item sends nothing.
        if (_item != null)
        {
            Dictionary<string, string> eventValue = new Dictionary<string, string>();

            // The store product is looked up by the item's product id for the current store
            // platform, so the price comes from the store's localized metadata.
            UnityEngine.Purchasing.Product pr = ShopManager.Instance.GetShopInfoProductById(_item.GetProductId(ShopManager.Instance.GetStorePlatform()));

            decimal localizedPrice = pr.metadata.localizedPrice;
            // Product.ConvertCurrency turns the ISO currency code and the localized decimal price
            // into an int. That int, as text, is reported as af_revenue.
            int price = Product.ConvertCurrency(pr.metadata.isoCurrencyCode, localizedPrice);
            eventValue.Add("af_revenue", price.ToString());
            eventValue.Add("af_content_id", _item.inGameItemName);
            eventValue.Add("af_currency", pr.metadata.isoCurrencyCode);
            // Every purchase is reported with a quantity of one.
            eventValue.Add("af_quantity", (1).ToString());
    
            AppsFlyer.trackRichEvent("af_purchase", eventValue);
        }
    }
    #endregion

    #region AppsFlyer
    /// <summary>
    /// Reads each known key from the AppsFlyer attribution dictionary, and any key that is absent
    /// stays an empty string. The values are then forwarded to one "appsFlyerAttribution" DDNA
    /// event.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AppsFlyerAttribution(Dictionary<string, string> _attributionData)
    {
        string status = string.Empty;
        if (_attributionData.ContainsKey("af_status"))
        {
            // The status is upper-cased, so any casing of the same status word is sent
            // identically.
            status = _attributionData["af_status"].ToUpper();
        }

        bool isFacebook = false;
        if (_attributionData.ContainsKey("is_fb"))
        {
            // bool.Parse accepts only "true" or "false" in any letter case, ignoring surrounding
            // whitespace. Any other text throws a FormatException.
            isFacebook = bool.Parse(_attributionData["is_fb"]);
        }

        string mediaSource = string.Empty;
        if (_attributionData.ContainsKey("media_source"))
        {
            mediaSource = _attributionData["media_source"];
        }

        string agency = string.Empty;
        if (_attributionData.ContainsKey("agency"))
        {
            agency = _attributionData["agency"];
        }

        string campaign = string.Empty;
        if (_attributionData.ContainsKey("campaign"))
        {
            campaign = _attributionData["campaign"];
        }

        string campaignId = string.Empty;
        if (_attributionData.ContainsKey("campaign_id"))
        {
            campaignId = _attributionData["campaign_id"];
        }

        string adgroupName = string.Empty;
        if (_attributionData.ContainsKey("adgroup"))
        {
            adgroupName = _attributionData["adgroup"];
        }

        string adgroupID = string.Empty;
        if (_attributionData.ContainsKey("adgroup_id"))
        {
            adgroupID = _attributionData["adgroup_id"];
        }

        string adsetName = string.Empty;
        if (_attributionData.ContainsKey("adset"))
        {
            adsetName = _attributionData["adset"];
        }

        string adsetID = string.Empty;
        if (_attributionData.ContainsKey("adset_id"))
        {
            adsetID = _attributionData["adset_id"];
        }

        string adID = string.Empty;
        if (_attributionData.ContainsKey("ad_id"))
        {
            adID = _attributionData["ad_id"];
        }

        string siteID = string.Empty;
        if (_attributionData.ContainsKey("af_siteid"))
        {
            siteID = _attributionData["af_siteid"];
            // Remove(71) keeps characters 0 to 70. An 80-character site id is therefore sent as
            // its first 71 characters, while shorter ids pass unchanged.
            if (siteID.Length > 71)
            {
                siteID = siteID.Remove(71);
            }
        }

        string subParam1 = string.Empty;
        if (_attributionData.ContainsKey("af_sub1"))
        {
            subParam1 = _attributionData["af_sub1"];
        }

        string subParam2 = string.Empty;
        if (_attributionData.ContainsKey("af_sub2"))
        {
            subParam2 = _attributionData["af_sub2"];
        }

        string subParam3 = string.Empty;
        if (_attributionData.ContainsKey("af_sub3"))
        {
            subParam3 = _attributionData["af_sub3"];
        }

        string subParam4 = string.Empty;
        if (_attributionData.ContainsKey("af_sub4"))
        {
            subParam4 = _attributionData["af_sub4"];
        }

        string subParam5 = string.Empty;
        if (_attributionData.ContainsKey("af_sub5"))
        {
            subParam5 = _attributionData["af_sub5"];
        }

        string message = string.Empty;
        if (_attributionData.ContainsKey("af_message"))
        {
            message = _attributionData["af_message"];
        }
        
        // A missing or empty media_source is reported as the "Organic" channel. afAttrMediaSource
        // below still gets the raw, possibly empty, value.
        string channel = mediaSource;
        if (string.IsNullOrEmpty(mediaSource))
        {
            channel = "Organic";
        }

        GameEvent ddna = new GameEvent("appsFlyerAttribution");
        ddna.AddParam("acquisitionChannel", channel);
        ddna.AddParam("afAttrAdgroupName", adgroupName);
        ddna.AddParam("afAttrAdgroupID", adgroupID);
        ddna.AddParam("afAttrAdID", adID);
        ddna.AddParam("afAttrAdsetID", adsetID);
        ddna.AddParam("afAttrAdsetName", adsetName);
        ddna.AddParam("afAttrAgency", agency);
        ddna.AddParam("afAttrCampaign", campaign);
        ddna.AddParam("afAttrCampaignID", campaignId);
        // Click id, cost currency and cost model are always sent as empty strings, whatever the
        // attribution data holds.
        ddna.AddParam("afAttrClickID", string.Empty);
        ddna.AddParam("afAttrCostCurrency", string.Empty);
        ddna.AddParam("afAttrCostModel", string.Empty);
        ddna.AddParam("afAttrIsFacebook", isFacebook);
        ddna.AddParam("afAttrMediaSource", mediaSource);
        ddna.AddParam("afAttrMessage", message);
        ddna.AddParam("afAttrSiteID", siteID);
        ddna.AddParam("afAttrStatus", status);
        ddna.AddParam("afAttrSub1", subParam1);
        ddna.AddParam("afAttrSub2", subParam2);
        ddna.AddParam("afAttrSub3", subParam3);
        ddna.AddParam("afAttrSub4", subParam4);
        ddna.AddParam("afAttrSub5", subParam5);
        // advertisingId is a field of this class and is not read from the attribution dictionary.
        ddna.AddParam("userIDFA", advertisingId);
        new DDNADesignEvent(ddna);
    }
    #endregion

    [MethodImpl(MethodImplOptions.NoInlining)]
    static string FormatBool(bool _bool)
    {
        // Renders a flag as "YES" or "NO".
        return _bool ? "YES" : "NO";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static string GetDDNACurrencyType(ResourceTypes _type)
    {
        // Only HARD_COIN maps to PREMIUM, and every other resource type is reported as GRIND.
        return _type == ResourceTypes.HARD_COIN ? "PREMIUM" : "GRIND";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    string GetMissionId(BaseMatch _baseMatch)
    {
        // Challenge matches are all reported under the single id "Random", and other matches use
        // their own name.
        string missionId = _baseMatch.type != MatchTypes.CHALLENGE ? _baseMatch.GetName() : "Random";
        return missionId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
	private void FillResourceBalanceForDDNA(ref GameEvent _GameEvent)
    {
        // Before initialization no balance params are added at all.
        if (!initialized)
            return;

        // Walks the values of ResourceTypes and adds one resourceBalance<label> int param for each
        // type except XP.
        Array arr = Enum.GetValues(typeof(ResourceTypes));
        for (int i = 0; i < arr.Length; i++)
        {
            ResourceTypes type = (ResourceTypes)arr.GetValue(i);
            if (type == ResourceTypes.XP)
                continue;
            int quantity = 0;
            string value = null;

            // The balance is the current amount held by GFFResourcesManager for this type.
            quantity = GFFResourcesManager.Instance.GetResource(type);

            if (type == ResourceTypes.HARD_COIN)
            {
                value = "HardCoin";
            }
            else if (type == ResourceTypes.FORGESTONE)
            {
                value = "ForgeCoin";
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_WOOD)
            {
                value = "TokenChallengeBronze";
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_SILVER)
            {
                value = "TokenChallengeSilver";
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_GOLD)
            {
                value = "TokenChallengeGold";
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_WOOD)
            {
                value = "TokenPvPBronze";
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_SILVER)
            {
                value = "TokenPvPSilver";
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_GOLD)
            {
                value = "TokenPvPGold";
            }
            else if (type == ResourceTypes.TICKET_MULTIPLAYER_SILVER)
            {
                value = "TicketPvPSilver";
            }
            else if (type == ResourceTypes.TICKET_MULTIPLAYER_GOLD)
            {
                value = "TicketPvPGold";
            }
            else
            {
                // Types without an explicit label use their enum name lower-cased and then
                // title-cased with the current culture. The key text can therefore vary with the
                // device culture.
                value = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(type.ToString().ToLower());
            }

            string key = string.Format("resourceBalance{0}", value);
            _GameEvent.AddParam(key, quantity);
        }

        int orbsBalance = 0;
        // All orb entries are summed into one resourceBalanceOrb value. For example, entries of 4
        // and 6 give 10.
        foreach (var item in OrbManager.Instance.GetAllOrbs())
        {
            orbsBalance += item.Value;
        }
        _GameEvent.AddParam("resourceBalanceOrb", orbsBalance);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
	private void FillResourceCostsForDDNA(ref GameEvent _GameEvent, GFFResourcesCollection _cost)
    {
        // Wraps a single cost in a one-element array so both overloads share the same key logic.
        FillResourceCostsForDDNA(ref _GameEvent, new GFFResourcesCollection[] { _cost });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
	private void FillResourceCostsForDDNA(ref GameEvent _GameEvent, GFFResourcesCollection[] _costs)
    {
        // A null array adds no cost params. Any non-null array adds a resourceCost param for every
        // type except XP, with 0 for types it doesn't contain.
        if (_costs == null)
            return;

        Array resourceTypes = Enum.GetValues(typeof(ResourceTypes));
        for (int i = 0; i < resourceTypes.Length; i++)
        {
            ResourceTypes type = (ResourceTypes)resourceTypes.GetValue(i);

            if (type == ResourceTypes.XP)
                continue;
            int quantity = 0;

            if (_costs != null)
            {
                for (int c = 0; c < _costs.Length; c++)
                {
                    // Null entries are skipped and the first entry of the matching type wins, so
                    // duplicates are not summed. Costs of HARD_COIN 5 then HARD_COIN 3 report
                    // resourceCostHardCoin = 5.
                    if (_costs[c] == null)
                        continue;

                    if (_costs[c].type == type)
                    {
                        quantity = _costs[c].quantity;
                        break;
                    }
                }
            }

            // Uses the same labels as the balance helper, so cost and balance keys line up per
            // resource, for example resourceCostHardCoin and resourceBalanceHardCoin.
            string value = null;
            if (type == ResourceTypes.HARD_COIN)
            {
                value = "HardCoin";
            }
            else if (type == ResourceTypes.FORGESTONE)
            {
                value = "ForgeCoin";
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_WOOD)
            {
                value = "TokenChallengeBronze";
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_SILVER)
            {
                value = "TokenChallengeSilver";
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_GOLD)
            {
                value = "TokenChallengeGold";
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_WOOD)
            {
                value = "TokenPvPBronze";
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_SILVER)
            {
                value = "TokenPvPSilver";
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_GOLD)
            {
                value = "TokenPvPGold";
            }
            else if (type == ResourceTypes.TICKET_MULTIPLAYER_SILVER)
            {
                value = "TicketPvPSilver";
            }
            else if (type == ResourceTypes.TICKET_MULTIPLAYER_GOLD)
            {
                value = "TicketPvPGold";
            }
            else
            {
                value = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(type.ToString().ToLower());
            }

            string key = string.Format("resourceCost{0}", value);
            _GameEvent.AddParam(key, quantity);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
	private void FillOrbCostsForDDNA(ref GameEvent _GameEvent, OrbCollection[] _costs = null)
    {
        // Quantities are summed across all entries regardless of orb kind. A null or omitted array
        // reports 0.
        int quantity = 0;
        if (_costs != null)
        {
            for (int c = 0; c < _costs.Length; c++)
            {
                quantity += _costs[c].quantity;
            }
        }
        // Unlike the int resource params, the orb cost is added as a string.
        _GameEvent.AddParam("resourceCostOrb", quantity.ToString());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetUserLocation()
    {
        string location = null;

        // The current open window's name takes priority, and the active scene's name is used only
        // when no window is open.
        GFFWindow openedWindow = GFFWindow.GetCurrentOpenedWindow();
        if (openedWindow != null)
        {
            location = openedWindow.name;
        }
        else
        {
            location = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }

        return location;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ResetAnalyticsData()
    {
        // Replaces the analytics data with a fresh instance and immediately overwrites the locally
        // saved copy with it.
        AnalyticsData = new UserAnalyticsData();
        LocalSaveGame<UserAnalyticsData>.OverwriteData(AnalyticsData);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetAvailableBuildings(int _availableBuildingsCount)
    {
        // CanBuild reads this stored count, so it stays 0 until this setter is called.
        availableBuildings = _availableBuildingsCount;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanBuild()
    {
        bool isTraining = false;
        // Building is blocked while any active task is a TRAINING task in progress; tasks in
        // other statuses never block it.
        foreach (var task in GameFSM.TaskSaveGame.activeTasks)
        {
            // Only tasks in PROGRESS status with type TRAINING set the flag. The loop stops at the
            // first such task.
            if (task.Value.status != Status.PROGRESS)
                continue;

            if (task.Value.type != TaskTypes.TRAINING)
                continue;

            isTraining = true;
            break;
        }

        // Building needs at least one available building and no training in progress.
        return availableBuildings > 0 && !isTraining;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanCombat()
    {
        
        // Calling this first also refreshes playerMissionCount as a side effect.
        int missionCount = StoryMissionsInNormalDifficulty();
        int randomMissionsCount = RandomMissionsAvailable().Count;
        bool foundIdle = false;


        int idxHealthy = 0;
        // foundIdle becomes true if any fighter has no current task. idxHealthy counts fighters
        // whose normalizedHealth is exactly 1.
        foreach(FighterData fighter in GameFSM.gameData.fighters)
        {
            TaskTypes taskType = FighterManager.Instance.GetFighterCurrentTask(fighter);

            if (taskType == TaskTypes.NONE)
                foundIdle = true;

            if (fighter.normalizedHealth != 1)
                continue;

            idxHealthy++;
        }


        bool value = false;


        if (Tutorial.Instance != null)
        {
            // If the statue tutorial is done, all fighters must be at full health and at least one
            // fighter must exist. With 3 fighters of which 2 are full, 2 >= 3 fails, and with no
            // fighters 0 >= 1 fails. When Tutorial.Instance is null, value stays false.
            value = !Tutorial.Instance.isTutorialDone<StatueTutorial>() || idxHealthy >= Mathf.Max(1, GameFSM.gameData.fighters.Count);
        }


        // Combat needs an open story or random mission, an idle fighter and the health/tutorial
        // condition.
        return (missionCount > 0 || randomMissionsCount > 0) && foundIdle && value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int StoryMissionsInNormalDifficulty()
    {
        int missions = 0;
        // playerMissionCount is reset on every call, and it stays 0 when the early return below is
        // taken.
        playerMissionCount = 0;

        CampaignProgress campaignProgress = GameFSM.gameData.progress?.GetCampaignProgress("Default");
        if (campaignProgress == null)
        {
            // Without campaign progress, one mission is counted while the first-mission tutorial
            // is unfinished. Otherwise the count is 1 only if lastAvailableStoryMission is set,
            // and 0 if it isn't.
            bool missionOneDone = Tutorial.Instance == null || Tutorial.Instance.isTutorialDone<MissionOneTutorial>();
            if (missionOneDone)
                return missions + (GameFSM.gameData.lastAvailableStoryMission == null ? 0 : 1);

            return missions + 1;
        }

        Dictionary<string, CampaignProgress.PathProgress> storyProgress = campaignProgress.pathProgress;

        missions = 0;
        // Every mission entry on every path counts toward playerMissionCount, and entries with 0
        // stars count as open. Stars of 2, 0 and 0 on one path return 2 and set playerMissionCount
        // to 3.
        foreach (KeyValuePair<string, CampaignProgress.PathProgress> pair in storyProgress)
        {
            foreach (var item in pair.Value.missionsData)
            {
                playerMissionCount++;

                if (item.Value.stars == 0)
                {
                    missions++;
                }
            }
        }

        return missions;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetMissionPlayedCount()
    {
        // Holds the count from the most recent StoryMissionsInNormalDifficulty call and does not
        // recount.
        return playerMissionCount;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<RandomMatchSnapshot> RandomMissionsAvailable()
    {
        List<RandomMatchSnapshot> randomMissions = new List<RandomMatchSnapshot>();

        // With no progress or no "Default" campaign, a new empty list is returned. Otherwise the
        // method returns the list held in that campaign's randonMatchs.
        if (GameFSM.gameData.progress == null)
            return randomMissions;

        CampaignProgress campaignProgress = GameFSM.gameData.progress.GetCampaignProgress("Default");

        if (campaignProgress != null)
        {
            randomMissions = campaignProgress.randonMatchs;
            return randomMissions;
        }

        return randomMissions;
    }
} 
