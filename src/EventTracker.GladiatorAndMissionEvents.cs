/*
 * Builds DeltaDNA analytics events for gladiator, mission, multichest, building, UI and option
 * actions. Most public methods create a GameEvent with a fixed name, add parameters from the
 * snapshot or data they are given, then call the shared fillers FillResourceCostsForDDNA,
 * FillOrbCostsForDDNA and FillUserInfo before handing the event off. Several methods read
 * AnalyticsData.ConsumeRecentPurchase; when it returns true they call ActionAfterPurchase, which
 * sends a separate "actionAfterPurchase" event before the main one. Mission identity follows one
 * rule throughout: live-event matches report liveEventId and stageIndex, while other matches use
 * GetMissionIdFromMatchSnapshot and, for campaigns only, PathIndex + MissionIndex.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DeltaDNA;
using UnityEngine;

public partial class EventTracker : MonoBehaviour
{
    /// <summary>
    /// Adds shared mission parameters and one block of parameters per fighter to an event the
    /// caller has already created. It does not send the event, so the caller must still fill user
    /// info and send it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CommonMissionParams(MatchSnapshot _matchSnapshot, BaseMatch _baseMatch, CombatManager _combatManager, ref GameEvent _event)
    {
        // The restriction for FighterTypes.ALL supplies "missionPlayerSlot" further down, and its
        // quantity is read without a null check.
        FighterClassRestrictionsSV fighterClassRestriction =
            _baseMatch.GetFighterClassRestriction(FighterTypes.ALL);
        // Live-event missions use the stage index as "missionNum". Outside live events only
        // campaign matches get a "missionNum"; other match types omit it.
        if (_matchSnapshot.IsPartOfLiveEvent())
        {
            _event.AddParam("missionSource", _matchSnapshot.type);
            _event.AddParam("missionNum", _matchSnapshot.stageIndex);
        }
        else
        {
            if (_matchSnapshot.type == MatchTypes.CAMPAIGN)
            {
                // The cast assumes a CAMPAIGN snapshot is paired with a CampaignMatch. The mission
                // number is PathIndex + MissionIndex, so path 2 and mission 3 give 5.
                CampaignMatch campaignMatch = _baseMatch as CampaignMatch;
                _event.AddParam("missionNum", campaignMatch.PathIndex + campaignMatch.MissionIndex);
            }

            _event.AddParam("missionSource", _matchSnapshot.type);
        }

        _event.AddParam("roundsNum", _matchSnapshot.maxRounds);
        // "roundsCompleted" is the combat manager's current RoundIndex at the moment of the call.
        _event.AddParam("roundsCompleted", _combatManager.RoundIndex);
        _event.AddParam("missionPlayerSlot", fighterClassRestriction.quantity);
        // The count comes from the same GetFighters arguments that the loop below uses, so the
        // player1…playerN blocks line up with "missionPlayerCount".
        _event.AddParam("missionPlayerCount",
            _combatManager.GetFighters(true, null, false, false).Length);
        _event.AddParam("missionType", _baseMatch.GetType().ToString());
        _event.AddParam("missionMode", _matchSnapshot.mode);
        if (_baseMatch.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG)
        {
            // Only MULTIPLAYER_EVENT_CONFIG matches get "enemyBot". It holds the enemy's isHuman
            // flag, read through the combat manager's snapshot rather than the _matchSnapshot
            // argument.
            _event.AddParam("enemyBot", _combatManager.MatchSnapshot.enemyInfo.isHuman);
        }

        var fighters = _combatManager.GetFighters(true, null, false, false);
        for (int i = 0; i < fighters.Length; i++)
        {
            AbstractFighter abstractFighter = fighters[i];
            // Parameter prefixes are 1-based: index 0 becomes "player1", so its keys are
            // "player1Health", "player1Level" and so on.
            var idPrefix = string.Format("player{0}", i + 1);
            // Multiplies the life module's percentage by 100 and rounds it, so 0.456 is reported
            // as 46.
            int percentagevalue = Mathf.RoundToInt(abstractFighter.MyLifeModule.GetPercentage() * 100f);
            int fighterLevel = abstractFighter.GetFighterLevel();
            int power = abstractFighter.MyStats.GetPower(false);
            FighterTypes type = abstractFighter.type;
            _event.AddParam(idPrefix + "Health", percentagevalue);
            _event.AddParam(idPrefix + "Level", fighterLevel);
            _event.AddParam(idPrefix + "Power", power);
            _event.AddParam(idPrefix + "Type", type);
            _event.AddParam(idPrefix + "Type", type);
            // A fighter without data reports its 0-based loop index as the ID, so the second
            // fighter reports 1.
            if (abstractFighter.HasData())
            {
                _event.AddParam(idPrefix + "ID", abstractFighter.Data.id);
            }
            else
            {
                _event.AddParam(idPrefix + "ID", i);
            }

            // The skills helper gets the same 1-based slot number that the prefix uses.
            FillFighterSkills(_event, i + 1, true, abstractFighter.Data);
        }
    }

    /// <summary>
    /// Equipping is reported only through ItemActioned on the singleton, with the item name and the
    /// item type as a string. No design event is built here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GladiatorEquip(FighterData _data, EquipableItemDefinition _itemDefinition)
    {
        Instance.ItemActioned("Item Equipped", _itemDefinition.itemName, _itemDefinition.type.ToString());
    }

    /// <summary>
    /// Sends "gladiatorSold". "gladiatorNumber" is the size of the whole roster, whereas hire and
    /// action events count only the entries that share the fighter's id.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GladiatorSell(FighterData _data, GFFResourcesCollection[] _resources)
    {
        GameEvent gameEvent = new GameEvent("gladiatorSold");
        gameEvent.AddParam("gladiatorID", _data.id);
        gameEvent.AddParam("gladiatorLevel", _data.GetMetaLevel());
        gameEvent.AddParam("gladiatorNumber", GameFSM.gameData.fighters.Count);
        // The type is sent as "<type>_<visualPrefab>" so that visual variants of the same class
        // stay apart.
        gameEvent.AddParam("gladiatorType", string.Format("{0}_{1}", _data.type, _data.visualPrefab));
        gameEvent.AddParam("processTime", 0);
        gameEvent.AddParam("recentPurchase", AnalyticsData.ConsumeRecentPurchase());
        FillUserInfo(ref gameEvent);
        // Only HARD_COIN and GOLD entries become reward parameters; the default branch skips every
        // other resource type.
        for (int i = 0; i < _resources.Length; i++)
        {
            GFFResourcesCollection gffResourcesCollection = _resources[i];
            switch (gffResourcesCollection.type)
            {
                default:
                    continue;
                case ResourceTypes.HARD_COIN:
                    gameEvent.AddParam("resourceRewardHardCoin", gffResourcesCollection.quantity);
                    continue;
                case ResourceTypes.GOLD:
                    gameEvent.AddParam("resourceRewardGold", gffResourcesCollection.quantity);
                    continue;
            }
        }

        // Constructing the DDNADesignEvent is the only use of the finished event, so any sending
        // happens inside that constructor; the instance is not kept. The other methods here follow
        // the same pattern.
        new DDNADesignEvent(gameEvent);
    }

    /// <summary>
    /// Does nothing unless keys were paid with hard coin or earned by watching a video.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void KeysPurchased(CombatManager _combatManager, bool _watchVideo, bool _hardCoin, int _rarityCards, bool _videosAvailable)
    {
        if (_hardCoin)
        {
            // The recent-purchase flag is read only on the hard-coin path. When it is set, the
            // "actionAfterPurchase" event goes out before the more-keys report, with no costs
            // attached.
            if (AnalyticsData.ConsumeRecentPurchase())
            {
                ActionAfterPurchase("BuyKeys", "MultichestCombat", null);
            }
        }

        if (_watchVideo || _hardCoin)
        {
            MultichestMoreKeys(_combatManager.MatchSnapshot, _hardCoin, _watchVideo, _rarityCards, _videosAvailable);
        }
    }

    /// <summary>
    /// Sends "multichestOpened" and identifies the mission by the live-event or campaign rule.
    /// Campaign matches load their CampaignMatch from the snapshot to get the path and mission
    /// indices.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MultiChestOpened(MatchSnapshot _matchSnapshot)
    {
        GameEvent gameEvent = new GameEvent("multichestOpened");
        gameEvent.AddParam("difficultyCombat", _matchSnapshot.difficulty);
        gameEvent.AddParam("missionName", _matchSnapshot.missionNameKey);
        if (_matchSnapshot.IsPartOfLiveEvent())
        {
            gameEvent.AddParam("missionID", _matchSnapshot.liveEventId);
            // In the live-event branch "missionSource" is sent as the type's string, while the
            // other branch passes the enum value itself.
            gameEvent.AddParam("missionSource", _matchSnapshot.type.ToString());
            gameEvent.AddParam("missionNum", _matchSnapshot.stageIndex);
        }
        else
        {
            gameEvent.AddParam("missionID", GetMissionIdFromMatchSnapshot(_matchSnapshot));
            gameEvent.AddParam("missionSource", _matchSnapshot.type);
            if (_matchSnapshot.type == MatchTypes.CAMPAIGN)
            {
                CampaignMatch campaignMatch = _matchSnapshot.LoadBaseMatch<CampaignMatch>();
                gameEvent.AddParam("missionNum", campaignMatch.PathIndex + campaignMatch.MissionIndex);
            }
        }

        gameEvent.AddParam("missionMode", _matchSnapshot.mode);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
    }

    /// <summary>
    /// Sends "multichestClosed", which carries key usage, video use, chest rewards and mission
    /// identity.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MultiChestClosed(int _usedKeys, bool _videoWatched, List<RewardCollectionMonobehavior> _rewards, MatchSnapshot _matchSnapshot, RewardsRegistry _chestRewardsRegistry)
    {
        Dictionary<string, int> rewardCounts = new Dictionary<string, int>();
        foreach (RewardCollectionMonobehavior item in _rewards)
        {
            string rewardKey = string.Format("{0}_{1}", item.reward.rewardType.GetType().ToString(), item.reward.rarity.ToString());
            if (!rewardCounts.ContainsKey(rewardKey))
            {
                rewardCounts.Add(rewardKey, 0);
            }

            rewardCounts[rewardKey] = rewardCounts[rewardKey] + 1;
        }

        GameEvent gameEvent = new GameEvent("multichestClosed");
        gameEvent.AddParam("difficultyCombat", _matchSnapshot.difficulty);
        // Three keys count as the free allowance, so "keysPurchased" is false for 3 used keys and
        // true for 4 or more.
        gameEvent.AddParam("keysPurchased", _usedKeys - 3 > 0);
        // Reward parameters come from the chest's rewards registry under the "Multichest" label.
        FillRewards(ref gameEvent, "Multichest", _chestRewardsRegistry, null);
        gameEvent.AddParam("totalKeys", _usedKeys);
        FillUserInfo(ref gameEvent);
        // A video that was watched must have been available, so in that case the ads manager is
        // not asked.
        gameEvent.AddParam("videoAvailable", _videoWatched || GFFAdsManager.Instance.IsVideoAvailable());
        gameEvent.AddParam("videoWatched", _videoWatched);
        if (_matchSnapshot.IsPartOfLiveEvent())
        {
            gameEvent.AddParam("missionID", _matchSnapshot.liveEventId);
            gameEvent.AddParam("missionSource", _matchSnapshot.type.ToString());
            gameEvent.AddParam("missionNum", _matchSnapshot.stageIndex);
        }
        else
        {
            gameEvent.AddParam("missionID", GetMissionIdFromMatchSnapshot(_matchSnapshot));
            gameEvent.AddParam("missionSource", _matchSnapshot.type);
            if (_matchSnapshot.type == MatchTypes.CAMPAIGN)
            {
                CampaignMatch campaignMatch = _matchSnapshot.LoadBaseMatch<CampaignMatch>();
                gameEvent.AddParam("missionNum", campaignMatch.PathIndex + campaignMatch.MissionIndex);
            }
        }

        gameEvent.AddParam("missionMode", _matchSnapshot.mode);
        new DDNADesignEvent(gameEvent);
    }

    /// <summary>
    /// Sends "gladiatorHired" for a fighter obtained from a statue, or with no statue when _statue
    /// is null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GladiatorStatueOpen(StatueSO _statue, FighterData _newFighter)
    {
        GameEvent gameEvent = new GameEvent("gladiatorHired");
        gameEvent.AddParam("gladiatorID", _newFighter.id);
        gameEvent.AddParam("gladiatorLevel", _newFighter.GetMetaLevel());
        // Counts roster entries that share the new fighter's id. If the new fighter is already in
        // the roster, the count includes it.
        List<FighterData> fightersWithId = GameFSM.gameData.fighters.FindAll((FighterData x) => x.id == _newFighter.id);
        gameEvent.AddParam("gladiatorNumber", (fightersWithId != null ? fightersWithId.Count : 0));
        gameEvent.AddParam("gladiatorType", _newFighter.type);
        gameEvent.AddParam("objectType", _newFighter.type);
        gameEvent.AddParam("processTime", 0);
        gameEvent.AddParam("gladiatorRarity", (int) _newFighter.rarity);
        // Only the first skill slot is reported, and only when it names a skill.
        string skillAtIndex = _newFighter.GetSkillAtIndex(0, false);
        if (!string.IsNullOrEmpty(skillAtIndex))
        {
            gameEvent.AddParam("player1ActiveSkill1Name", skillAtIndex);
        }

        // With no statue, recentPurchase is sent as false without reading the flag, and the cost
        // filler receives null.
        if (_statue != null)
        {
            bool recentPurchase = AnalyticsData.ConsumeRecentPurchase();
            if (recentPurchase)
            {
                // The statue's single current cost is wrapped in a one-element array for the
                // purchase follow-up event.
                ActionAfterPurchase("OpenStatue", _statue.name, new GFFResourcesCollection[] { _statue.GetCurrentCost() });
            }

            gameEvent.AddParam("recentPurchase", recentPurchase);
            FillResourceCostsForDDNA(ref gameEvent, _statue.GetCurrentCost());
        }
        else
        {
            gameEvent.AddParam("recentPurchase", false);
            GFFResourcesCollection[] noCosts = null;
            FillResourceCostsForDDNA(ref gameEvent, noCosts);
        }

        FillOrbCostsForDDNA(ref gameEvent);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
        // Statue-specific follow-ups run after the design event has been handed off.
        if (_statue != null)
        {
            Instance.ItemActioned("Statue Used", _statue.name, _statue.name);
            // The AppsFlyer event needs logging enabled, the "Fighter_Statue_Silver" id and
            // IsFirtSilverStatueOpened returning false. ConsumeSilverStatue is called before the
            // event is tracked.
            if (logToAppsFlyers && _statue.id == "Fighter_Statue_Silver" && !GameFSM.gameData.IsFirtSilverStatueOpened())
            {
                GameFSM.gameData.ConsumeSilverStatue();
                TrackAppsFlyerEvent(APPSFLYER_OPEN_FIST_SILVER_STATUE);
            }
        }
    }

    /// <summary>
    /// Sends "missionOpened". A null snapshot, a null base match or a null class restriction makes
    /// the method return without sending anything.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MissionOpened(MatchSnapshot _matchSnapshot)
    {
        if (_matchSnapshot == null)
        {
            return;
        }

        GameEvent gameEvent = new GameEvent("missionOpened");
        BaseMatch baseMatch = _matchSnapshot.LoadBaseMatch<BaseMatch>();
        if (baseMatch == null)
        {
            return;
        }

        // The as-cast gives null for non-campaign matches, so those matches get no "missionNum"
        // outside live events.
        CampaignMatch campaignMatch = baseMatch as CampaignMatch;
        if (_matchSnapshot.IsPartOfLiveEvent())
        {
            gameEvent.AddParam("missionID", _matchSnapshot.liveEventId);
            gameEvent.AddParam("missionSource", _matchSnapshot.type.ToString());
            gameEvent.AddParam("missionNum", _matchSnapshot.stageIndex);
        }
        else
        {
            gameEvent.AddParam("missionID", GetMissionIdFromMatchSnapshot(_matchSnapshot));
            gameEvent.AddParam("missionSource", _matchSnapshot.type);
            if (campaignMatch != null)
            {
                gameEvent.AddParam("missionNum", campaignMatch.PathIndex + campaignMatch.MissionIndex);
            }
        }

        gameEvent.AddParam("missionName", _matchSnapshot.missionNameKey);
        gameEvent.AddParam("missionMode", _matchSnapshot.mode);
        gameEvent.AddParam("roundsNum", _matchSnapshot.maxRounds);
        // A mission that has just opened has completed no rounds, so this is always 0.
        gameEvent.AddParam("roundsCompleted", 0);
        gameEvent.AddParam("missionType", baseMatch.GetType());
        gameEvent.AddParam("difficultyCombat", _matchSnapshot.difficulty);
        // "isTutorial" stays true until MissionOneTutorial is done, and it is false whenever there
        // is no Tutorial instance.
        if (Tutorial.Instance != null)
        {
            gameEvent.AddParam("isTutorial", !Tutorial.Instance.isTutorialDone<MissionOneTutorial>());
        }
        else
        {
            gameEvent.AddParam("isTutorial", false);
        }

        // This return comes after most parameters have been added, but the event is dropped and
        // the recent-purchase flag is left unread.
        FighterClassRestrictionsSV fighterClassRestriction = baseMatch.GetFighterClassRestriction(FighterTypes.ALL);
        if (fighterClassRestriction == null)
        {
            return;
        }

        gameEvent.AddParam("missionPlayerSlot", fighterClassRestriction.quantity);
        bool recentPurchase = false;
        if (AnalyticsData != null)
        {
            recentPurchase = AnalyticsData.ConsumeRecentPurchase();
        }

        if (recentPurchase)
        {
            // The "Combat" purchase follow-up is sent before "missionOpened" and carries the
            // snapshot's costs.
            ActionAfterPurchase("Combat", GetMissionIdFromMatchSnapshot(_matchSnapshot), _matchSnapshot.costs);
        }

        if (_matchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG && _matchSnapshot.enemyInfo != null)
        {
            gameEvent.AddParam("enemyBot", _matchSnapshot.enemyInfo.isHuman);
        }

        gameEvent.AddParam("recentPurchase", recentPurchase);
        FillResourceCostsForDDNA(ref gameEvent, _matchSnapshot.costs);
        FillOrbCostsForDDNA(ref gameEvent);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
    }

    /// <summary>
    /// A generic gladiator process event whose name comes from the caller. Building, skill and
    /// purchase parameters depend on that name and on _status.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GladiatorActionDDNA(FighterData _fighter, string _eventName, ProcessStatus _status, float _time, Building _building, int _hardCoins, string _error = null, GFFResourcesCollection[] _cost = null, SkillScriptableObject _skill = null)
    {
        GameEvent gameEvent = new GameEvent(_eventName);
        gameEvent.AddParam("gladiatorID", _fighter.id);
        gameEvent.AddParam("gladiatorLevel", _fighter.GetMetaLevel());
        List<FighterData> fightersWithId =
            GameFSM.gameData.fighters.FindAll((FighterData x) => x.id == _fighter.id);
        gameEvent.AddParam("gladiatorNumber", (fightersWithId != null ? fightersWithId.Count : 0));
        gameEvent.AddParam("gladiatorType", _fighter.type);
        gameEvent.AddParam("processStatus", _status);
        gameEvent.AddParam("processTime", _time);
        // A null error is reported as the literal "no_error", so the parameter is always present.
        if (_error == null)
        {
            _error = "no_error";
        }

        gameEvent.AddParam("processError", _error);
        // The defaults -1 and "none" remain when no building is passed and the event is neither
        // "gladiatorLevelUp" nor "gladiatorTrain".
        int buildingLevel = -1;
        string buildingType = "none";
        if (_building == null)
        {
            // Scans every training building of the fighter's type. The building type comes from
            // the last match, while the level is the highest match: levels 2 and 5 give 5.
            if (_eventName == "gladiatorLevelUp" || _eventName == "gladiatorTrain")
            {
                List<TrainingBuilding> entitiesOfType = CityManager.Instance.GetEntitiesOfType<TrainingBuilding>();
                foreach (TrainingBuilding trainingBuilding in entitiesOfType)
                {
                    if (trainingBuilding.type != _fighter.type)
                    {
                        continue;
                    }

                    buildingType = trainingBuilding.GetOriginalPrefabName();
                    buildingLevel = Mathf.Max(buildingLevel, trainingBuilding.GetLevel());
                }
            }
        }
        else
        {
            buildingType = _building.GetOriginalPrefabName();
            buildingLevel = _building.GetLevel();
        }

        gameEvent.AddParam("buildingType", buildingType);
        gameEvent.AddParam("buildingLevel", buildingLevel);
        // Skill parameters are added only to "gladiatorLevelUp" events, with "skillAdded" false
        // when no skill is given.
        if (_eventName == "gladiatorLevelUp")
        {
            if (_skill != null)
            {
                gameEvent.AddParam("skillAdded", true);
                gameEvent.AddParam("skillID", _skill.ID());
                gameEvent.AddParam("skillName", _skill.nameKey);
            }
            else
            {
                gameEvent.AddParam("skillAdded", false);
            }
        }

        // Only START events read the recent-purchase flag and carry "recentPurchase"; other
        // statuses omit the parameter. The purchase follow-up receives _cost before any hard coins
        // are appended.
        if (_status == ProcessStatus.START)
        {
            bool recentPurchase = AnalyticsData.ConsumeRecentPurchase();
            if (recentPurchase)
            {
                ActionAfterPurchase(_eventName, _fighter.GetMetaLevel().ToString(), _cost);
            }

            gameEvent.AddParam("recentPurchase", recentPurchase);
        }

        // Hard coins become an extra HARD_COIN entry. A 2-entry cost with 5 hard coins becomes 3
        // entries, the last being HARD_COIN 5. Array.Resize builds a new array, so the caller's
        // array is not modified.
        if (_hardCoins > 0 && _cost != null)
        {
            Array.Resize(ref _cost, _cost.Length + 1);
            _cost[_cost.Length - 1] = new GFFResourcesCollection(ResourceTypes.HARD_COIN, _hardCoins);
        }
        else if (_hardCoins > 0 && _cost == null)
        {
            _cost = new GFFResourcesCollection[1]
            {
                new GFFResourcesCollection(ResourceTypes.HARD_COIN, _hardCoins)
            };
        }

        FillResourceCostsForDDNA(ref gameEvent, _cost);
        FillOrbCostsForDDNA(ref gameEvent);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
    }

    /// <summary>
    /// The event name is always "buildingLevelUp". _eventName serves only as the action type of the
    /// purchase follow-up event.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void BuildingActionDDNA(BuildingData _building, string _eventName, ProcessStatus _status, float _time, int _hardCoins, GFFResourcesCollection[] _cost = null)
    {
        GameEvent gameEvent = new GameEvent("buildingLevelUp");
        gameEvent.AddParam("buildingID", _building.id);
        gameEvent.AddParam("buildingLevel", _building.level);
        int[] buildingLevels = GameFSM.gameData.GetBuildingLevels(_building.originalPrefab);
        // "buildingNumber" is the length of the level array stored for that prefab, or 0 when
        // there is none.
        gameEvent.AddParam("buildingNumber", ((buildingLevels != null) ? buildingLevels.Length : 0));
        gameEvent.AddParam("buildingType", _building.originalPrefab);
        // "firstAction" reads the first-action-after-tutorial flag on every call, whatever the
        // status.
        gameEvent.AddParam("firstAction", AnalyticsData.ConsumeFirstActionAfterTutorial());
        gameEvent.AddParam("processStatus", _status);
        gameEvent.AddParam("processTime", _time);
        if (_status == ProcessStatus.START)
        {
            bool recentPurchase = AnalyticsData.ConsumeRecentPurchase();
            if (recentPurchase)
            {
                ActionAfterPurchase(_eventName, _building.originalPrefab, _cost);
            }

            gameEvent.AddParam("recentPurchase", recentPurchase);
        }

        FillResourceCostsForDDNA(ref gameEvent, _cost);
        FillOrbCostsForDDNA(ref gameEvent);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
        // A second event is sent only when a "Caravan" completes a process. Every other case
        // returns here.
        if (_status != ProcessStatus.COMPLETE || !(_building.originalPrefab == "Caravan"))
        {
            return;
        }

        GameEvent levelsUnlockedEvent = new GameEvent("levelsUnlocked");
        // The unlocked path is named one above the building level, so a level 2 caravan reports
        // "Path 3".
        levelsUnlockedEvent.AddParam("featureName", "Path " + (_building.level + 1));
        levelsUnlockedEvent.AddParam("featureType", "PathUnlock");
        FillUserInfo(ref levelsUnlockedEvent);
        new DDNADesignEvent(levelsUnlockedEvent);
    }

    /// <summary>
    /// Records a UI interaction together with the current count of available gladiators and the
    /// user's location.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UIInteraction(string _action, string _name, string _type)
    {
        GameEvent gameEvent = new GameEvent("uiInteraction");
        gameEvent.AddParam("gladiatorsAvailable", GetAvailableFighters());
        gameEvent.AddParam("UIAction", _action);
        gameEvent.AddParam("UILocation", GetUserLocation());
        gameEvent.AddParam("UIName", _name);
        gameEvent.AddParam("UIType", _type);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
    }

    /// <summary>
    /// Links an action to the most recently bought product. Callers may pass null costs, and these
    /// are forwarded unchanged to the cost filler.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ActionAfterPurchase(string _actionType, string _actionDetail, GFFResourcesCollection[] _costs)
    {
        GameEvent gameEvent = new GameEvent("actionAfterPurchase");
        gameEvent.AddParam("actionDetail", _actionDetail);
        gameEvent.AddParam("actionType", _actionType);
        gameEvent.AddParam("productID", AnalyticsData.LatestBoughtProductId);
        gameEvent.AddParam("UILocation", GetUserLocation());
        FillResourceCostsForDDNA(ref gameEvent, _costs);
        FillOrbCostsForDDNA(ref gameEvent);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
    }

    /// <summary>
    /// Records a changed option as the option name and the action, plus user info.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OptionChanged(string _optionName, string _action)
    {
        GameEvent gameEvent = new GameEvent("options");
        gameEvent.AddParam("option", _optionName);
        gameEvent.AddParam("action", _action);
        FillUserInfo(ref gameEvent);
        new DDNADesignEvent(gameEvent);
    }
}
