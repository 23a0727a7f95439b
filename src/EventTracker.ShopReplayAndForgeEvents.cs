/*
 * Builds DeltaDNA analytics events for shop actions, skill use, feature milestones, multichest
 * keys, resource stock, division changes, replays, app backgrounding and weapon forging. Each
 * public method creates a GameEvent with a fixed name and adds parameters taken from its arguments
 * and from game singletons such as ShopManager, GFFResourcesManager, FighterManager and GameFSM.
 * Most methods call FillUserInfo by ref, and every method ends by wrapping the event in a
 * DDNADesignEvent. The four replay methods share CommonReplayEvent, which averages power and
 * health per side, turns them to the local player's point of view and adds the reward before each
 * caller appends its own fields.
 */
using System.Collections.Generic;
using UnityEngine;
using DeltaDNA;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

public partial class EventTracker : MonoBehaviour
{
    // DDNA EVENTS SECTION

    #region DDNA Sections
    #region DDNA Generic Events
    /// <summary>
    /// Event to track every action performed on any item available in the BravoShop
    /// </summary>
    /// <param name="_action">Action player did (e.g. bought, viewed, clicked, overviewed)</param>
    /// <param name="_itemName">Item's key name (name by which designers know that item - e.g. starterkit, blueCoins, extraMission1)</param>
    /// <param name="_itemType">Type of the item (e.g. currency, deal)</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ItemActioned(string _action, string _itemName, string _itemType)
    {
        GameEvent ddnaEvent = new GameEvent("itemActioned");
        // itemID and itemName both receive _itemName, so the two parameters always carry the same
        // value.
        ddnaEvent.AddParam("itemID", _itemName);
        ddnaEvent.AddParam("itemName", _itemName);
        ddnaEvent.AddParam("itemType", _itemType);
        ddnaEvent.AddParam("action", _action);
        FillUserInfo(ref ddnaEvent);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// Event to track every entrance to BravoShop
    /// </summary>
    /// <param name="_context">Where user entered BravoShop from</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShopEntered(string _context)
    {
        // FillUserInfo runs before the shop fields are added here. The two fixed strings below do
        // not depend on the arguments, so only shopType changes between calls.
        GameEvent ddnaEvent = new GameEvent("shopEntered");
        FillUserInfo(ref ddnaEvent);
        ddnaEvent.AddParam("shopID", "HardCoins"); // This is the currency key in "Game Settings"
        ddnaEvent.AddParam("shopName", "HardCoins"); // This is the button name in the same configuration sheet
        ddnaEvent.AddParam("shopType", _context); // Put here the context
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// Event to track when a user is viewing a purchase option
    /// </summary>
    /// <param name="_item"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ProductViewed(BravoShopItem _item)
    {
        GameEvent ddnaEvent = new GameEvent("productViewed");
        FillUserInfo(ref ddnaEvent);
        // The product ID depends on the store platform ShopManager reports, so the same item can
        // log different IDs on different stores. The readable name comes from inGameItemName
        // instead.
        ddnaEvent.AddParam("viewedProductID", _item.GetProductId(ShopManager.Instance.GetStorePlatform()));
        ddnaEvent.AddParam("viewedProductName", _item.inGameItemName);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// Event to track when a user is seeing a Bundle with class
    /// </summary>
    /// <param name="gladiatorClass"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GladiatorClassShowInOffer(string gladiatorClass)
    {
        // Unlike most events in this file, this one never calls FillUserInfo and carries only the
        // gladiator class.
        GameEvent ddnaEvent = new GameEvent("classOfferShow");
        ddnaEvent.AddParam("gladiatorClass", gladiatorClass);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// Event for when a fighter is shared
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FighterShared()
    {
        GameEvent ddnaEvent = new GameEvent("social");
        FillUserInfo(ref ddnaEvent);
        // socialType is fixed, so every call logs the same social event with only the user info
        // from FillUserInfo attached.
        ddnaEvent.AddParam("socialType", "gladiatorShared");
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// event emitted when a skill is triggered from button
    /// </summary>
    /// <param name="_fighter"></param>
    /// <param name="_skill"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SkillUsed(FighterData _fighter, MatchSnapshot _matchSnapshot, SkillScriptableObject _skill, CombatManager _combatManager, string error)
    {
        GameEvent ddnaEvent = new GameEvent("skillUsed");
        // fighter related info
        ddnaEvent.AddParam("gladiatorID", _fighter.id);
        ddnaEvent.AddParam("gladiatorLevel", _fighter.GetMetaLevel());
        // gladiatorNumber is the length of the array CombatManager returns for this fighter's type
        // with the flag set to true. It is not a count of all fighters in the match.
        int numGladiators = _combatManager.GetFighters(true, _fighter.type).Length;
        ddnaEvent.AddParam("gladiatorNumber", numGladiators);
        ddnaEvent.AddParam("gladiatorType", _fighter.type);
        // combat related info
        ddnaEvent.AddParam("missionID", GetMissionIdFromMatchSnapshot(_matchSnapshot));
        // combatID is the snapshot's hash code as a string, so events share a combatID only when
        // their snapshots give the same hash code.
        ddnaEvent.AddParam("combatID", _matchSnapshot.GetHashCode().ToString());
        ddnaEvent.AddParam("missionName", _matchSnapshot.missionNameKey);
        ddnaEvent.AddParam("missionSource", _matchSnapshot.type);
        ddnaEvent.AddParam("missionMode", _matchSnapshot.mode);
        // roundsCompleted is the snapshot's stageIndex, and roundsNum is its maxRounds.
        ddnaEvent.AddParam("roundsCompleted", _matchSnapshot.stageIndex);
        ddnaEvent.AddParam("roundsNum", _matchSnapshot.maxRounds);
        // missionNum is added only for campaign matches. Other match types leave the parameter
        // out.
        if (_matchSnapshot.type == MatchTypes.CAMPAIGN)
        {
            CampaignMatch campaign = _matchSnapshot.LoadBaseMatch<CampaignMatch>();
            // missionNum is the sum of the two indices, so PathIndex 2 and MissionIndex 3 log 5.
            // The same value is also logged for PathIndex 3 and MissionIndex 2.
            ddnaEvent.AddParam("missionNum", campaign.PathIndex + campaign.MissionIndex);
        }
        FillUserInfo(ref ddnaEvent);
        
        // skill related info
        ddnaEvent.AddParam("skillID", _skill.ID());
        ddnaEvent.AddParam("skillName", _skill.nameKey);
        // A null or empty error counts as success. Any other text sets success to false and is
        // logged as reasonForFailure.
        if (string.IsNullOrEmpty(error))
        {
            ddnaEvent.AddParam("success", true);
        }
        else
        {
            ddnaEvent.AddParam("success", false);
            ddnaEvent.AddParam("reasonForFailure", error);
        }
        
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }
    #endregion
    #region DDNA Milestones
    // Milestone events (triggered on the first time a feature is unlocked/used/interacted with)

    /// <summary>
    /// Event to track first gateway encounter by a player
    /// </summary>
    /// <param name="_featureName">Gateway name from Digital database</param>
    /// <param name="_featureType">Gateway type from Digital database</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FeatureUnlocked(string _featureName, string _featureType)
    {
        // Fired for milestone unlocks, with the name and type passed through unchanged.
        GameEvent ddnaEvent = new GameEvent("featureUnlocked");
        ddnaEvent.AddParam("featureName", _featureName);
        ddnaEvent.AddParam("featureType", _featureType);
        FillUserInfo(ref ddnaEvent);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }
    #endregion
    #region DDNA Multichest
    /// <summary>
    /// Event to track when the user purchases hardcoins (for multichests) or watches a video (for multichests)
    /// </summary>
    /// <param name="_snapshot"></param>
    /// <param name="_keysPurchased"></param>
    /// <param name="_videoWatched"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MultichestMoreKeys(MatchSnapshot _snapshot, bool _keysPurchased, bool _videoWatched, int _rarityCards, bool _videosAvailable)
    {
        // rarityCards and the three flags are logged exactly as the caller passes them. Nothing is
        // derived from them here.
        GameEvent ddnaEvent = new GameEvent("multichestMoreKeys");
        ddnaEvent.AddParam("difficultyCombat", _snapshot.difficulty);
        ddnaEvent.AddParam("missionID", GetMissionIdFromMatchSnapshot(_snapshot));
        ddnaEvent.AddParam("missionName", _snapshot.missionNameKey);
        ddnaEvent.AddParam("rarityCards", _rarityCards);
        // Uses the same campaign-only missionNum rule as SkillUsed.
        if (_snapshot.type == MatchTypes.CAMPAIGN)
        {
            CampaignMatch campaign = _snapshot.LoadBaseMatch<CampaignMatch>();
            ddnaEvent.AddParam("missionNum", campaign.PathIndex + campaign.MissionIndex);
        }
        ddnaEvent.AddParam("missionSource", _snapshot.type);
        FillUserInfo(ref ddnaEvent);
        ddnaEvent.AddParam("videoAvailable", _videosAvailable);
        ddnaEvent.AddParam("videoWatched", _videoWatched);
        ddnaEvent.AddParam("keysPurchased", _keysPurchased);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    #endregion
    #region DDNA ResourceStock
    /// <summary>
    /// Event to track the % of maximum each resource is stored around the city
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ResourceStatus()
    {
        // gold
        int goldp = 0;
        // Each percentage defaults to 0, and any resource with a stock of zero or less keeps that
        // 0 because it skips the division.
        int woodp = 0;
        int stonep = 0;
        int ironp = 0;
        if (GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD) > 0)
        {
            float goldPct = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD);
            float goldMax = CityManager.GetCityBaseCapacity(ResourceTypes.GOLD);
            // The float result is cast to int, which truncates. For example, 750 gold with a
            // capacity of 1000 gives 75, and 333 of 1000 gives 33. A stock above base capacity
            // gives more than 100.
            goldp = (int)(goldPct * 100 / goldMax);
        }
        if (GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD) > 0)
        {
            float woodPct = GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD);
            float woodMax = CityManager.GetCityBaseCapacity(ResourceTypes.WOOD);
            woodp = (int)(woodPct * 100 / woodMax);
        }
        if (GFFResourcesManager.Instance.GetResource(ResourceTypes.STONE) > 0)
        {
            float stonePct = GFFResourcesManager.Instance.GetResource(ResourceTypes.STONE);
            float stoneMax = CityManager.GetCityBaseCapacity(ResourceTypes.STONE);
            stonep = (int)(stonePct * 100 / stoneMax);
        }
        if (GFFResourcesManager.Instance.GetResource(ResourceTypes.IRON) > 0)
        {
            float ironPct = GFFResourcesManager.Instance.GetResource(ResourceTypes.IRON);
            float ironMax = CityManager.GetCityBaseCapacity(ResourceTypes.IRON);
            ironp = (int)(ironPct * 100 / ironMax);
        }

        // The event is created only after the four percentages are computed. The parameter order
        // below differs from the computation order, which does not matter for named parameters.
        GameEvent ddnaEvent = new GameEvent("resourceStoreStatus");
        ddnaEvent.AddParam("resourceStoreGold", goldp);
        ddnaEvent.AddParam("resourceStoreIron", ironp);
        ddnaEvent.AddParam("resourceStoreStone", stonep);
        ddnaEvent.AddParam("resourceStoreWood", woodp);
        // Counts fighters in the saved game data whose current task is anything other than
        // TaskTypes.NONE.
        int numGlsBusy = GameFSM.gameData.fighters.Count(f => FighterManager.Instance.GetFighterCurrentTask(f) != TaskTypes.NONE);
        int numGlsHurt = FighterManager.Instance.GetNumberOfHurtGladiators();
        List<Reborn.TaskManaging.Task<TaskTypes>> upgradingTasks = Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE);
        // true when at least one UPGRADE task is active, whatever the number of such tasks.
        bool busyUnderConstruction = upgradingTasks.Count > 0;
        ddnaEvent.AddParam("numGladiatorBusy", numGlsBusy);
        ddnaEvent.AddParam("numGladiatorHurt", numGlsHurt);
        ddnaEvent.AddParam("buildingUnderConstruction", busyUnderConstruction);
        FillUserInfo(ref ddnaEvent);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }
    #endregion
    #region DDNA DivisionDemotion
    /// <summary>
    /// Event when divisionUp
    /// </summary>
    /// <param name="_divisionName">Name of the new division</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DivisionUp(string _divisionName)
    {
        // The new division name goes under the key levelUpName.
        GameEvent ddnaEvent = new GameEvent("divisionUp");
        ddnaEvent.AddParam("levelUpName", _divisionName);
        FillUserInfo(ref ddnaEvent);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// Event when divisionDown
    /// </summary>
    /// <param name="_divisionName"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DivisionDown(string _divisionName)
    {
        GameEvent ddnaEvent = new GameEvent("divisionDown");
        // Uses the same levelUpName key as DivisionUp, so the two events differ only by event
        // name.
        ddnaEvent.AddParam("levelUpName", _divisionName);
        FillUserInfo(ref ddnaEvent);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }
    #endregion
    #region REPLAYS
    /// <summary>
    /// Logs the shared replay fields and nothing more.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReplayStartedEvent(MatchResult _result)
    {
        GameEvent ddnaEvent = new GameEvent("replayStarted");

        CommonReplayEvent(ddnaEvent, _result);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// Adds the caller's duration after the shared replay fields.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReplayCompletedEvent(MatchResult _result, float _duration)
    {
        GameEvent ddnaEvent = new GameEvent("replayCompleted");

        CommonReplayEvent(ddnaEvent, _result);
        ddnaEvent.AddParam("duration", _duration);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// In addition to the shared fields and duration, records whether auto mode and speed increase
    /// were used during the replay.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReplayFailedEvent(MatchResult _result, float _duration, bool _autoModeUsed, bool _speedModeUsed)
    {
        GameEvent ddnaEvent = new GameEvent("replayFailed");

        CommonReplayEvent(ddnaEvent, _result);
        ddnaEvent.AddParam("duration", _duration);
        ddnaEvent.AddParam("usedAuto", _autoModeUsed);
        ddnaEvent.AddParam("useSpeedIncrease", _speedModeUsed);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    /// <summary>
    /// Logs the shared replay fields plus the duration at which the replay was abandoned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReplayAbandonedEvent(MatchResult _result, float _duration)
    {
        GameEvent ddnaEvent = new GameEvent("replayAbandoned");

        CommonReplayEvent(ddnaEvent, _result);
        ddnaEvent.AddParam("duration", _duration);
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }



    /// <summary>
    /// Fills the fields shared by all replay events, and ends with FillUserInfo so the callers only
    /// append their own extras. Values are first computed per attacker and defender, then swapped
    /// when the local player is the defender, so playerX fields always describe the local player.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CommonReplayEvent(GameEvent _event, MatchResult _result)
    {
        // ItsMe compares the attacker info with the saved user info. This decides whether player
        // fields come from the attacker or the defender side.
        bool amIAttacker = _result.GetAttackerInfo().ItsMe(GameFSM.userSaveGame.GetUserInfo());
        float fighterFameAtacker = 0;
        float fighterFameDefender = 0;
        // The divisor is the number of entries in the attacker info's fighters, while the sum
        // below runs over the attacker fighter results. A side with zero fighters divides 0f by 0
        // and yields NaN.
        int playerCount = _result.GetAttackerInfo().fighters.Count;
        foreach (KeyValuePair<string, MatchResult.FighterResult> f in _result.GetAttackerFighterResults())
        {
            fighterFameAtacker += f.Value.power;
        }
        // Average power. For example, attacker powers 100, 200 and 300 over 3 fighters give 200.
        fighterFameAtacker /= playerCount;

        int enemyCount = _result.GetDefenderInfo().fighters.Count;
        foreach (KeyValuePair<string, MatchResult.FighterResult> f in _result.GetDefenderFighterResults())
        {
            fighterFameDefender += f.Value.power;
        }
        fighterFameDefender /= enemyCount;

        if (amIAttacker)
        {
            _event.AddParam("powerPlayer", fighterFameAtacker);
            _event.AddParam("powerEnemy", fighterFameDefender);
        }
        else
        {
            _event.AddParam("powerPlayer", fighterFameDefender);
            _event.AddParam("powerEnemy", fighterFameAtacker);
        }

        // Any result where IAmTheWinner returns false is logged as LOSE.
        if (_result.IAmTheWinner())
        {
            _event.AddParam("combatResults", "WIN");
        }
        else
        {
            _event.AddParam("combatResults", "LOSE");
        }

        float healthRemainingPlayer = 0;
        float healthRemainingEnemy = 0;

        // player remaining health
        foreach (KeyValuePair<string, FighterData> kv in _result.GetAttackerInfo().fighters)
        {
            // normalizedHealth is summed per fighter and then divided by the same fighter count,
            // so fighters at 1.0 and 0.5 give 0.75.
            healthRemainingPlayer += kv.Value.normalizedHealth;
        }
        healthRemainingPlayer /= playerCount;

        // enemy remaining health
        foreach (KeyValuePair<string, FighterData> kv in _result.GetDefenderInfo().fighters)
        {
            healthRemainingEnemy += kv.Value.normalizedHealth;
        }
        healthRemainingEnemy /= enemyCount;

        if (amIAttacker)
        {
            _event.AddParam("healthRemainingPlayer", healthRemainingPlayer);
            _event.AddParam("healthRemainingEnemy", healthRemainingEnemy);
        }
        else
        {
            _event.AddParam("healthRemainingPlayer", healthRemainingEnemy);
            _event.AddParam("healthRemainingEnemy", healthRemainingPlayer);
        }

        // Fighters are numbered from 1 in dictionary enumeration order. The flag tells
        // FillFighterSkills whether this side belongs to the local player.
        int i = 1;
        foreach (KeyValuePair<string, FighterData> kv in _result.GetAttackerInfo().fighters)
        {
            FillFighterSkills(_event, i, amIAttacker, kv.Value);
            ++i;
        }

        // The index restarts at 1 for the defender side, so both sides reuse the same index range.
        // The flag is inverted compared with the attacker loop.
        i = 1;
        foreach (KeyValuePair<string, FighterData> kv in _result.GetDefenderInfo().fighters)
        {
            FillFighterSkills(_event, i, !amIAttacker, kv.Value);
            ++i;
        }

        // Despite their names, attacker ends up holding the local player's info and defender holds
        // the opponent's info.
        MatchSnapshot.MatchPlayerInfo attacker;
        MatchSnapshot.MatchPlayerInfo defender;
        if (amIAttacker)
        {
            attacker = _result.GetAttackerInfo();
        }
        else
        {
            attacker = _result.GetDefenderInfo();
        }

        if (amIAttacker)
        {
            defender = _result.GetDefenderInfo();
        }
        else
        {
            defender = _result.GetAttackerInfo();
        }

        // Counts are swapped the same way, so playerCount always refers to the local player's
        // side.
        int playerNumber = amIAttacker ? playerCount : enemyCount;
        int enemyNumber = amIAttacker ? enemyCount : playerCount;

        _event.AddParam("enemyCityLevel", defender.cityLevel);
        _event.AddParam("enemyCount", enemyNumber);
        _event.AddParam("enemyFame", defender.fame);
        _event.AddParam("playerCityLevel", attacker.cityLevel);
        _event.AddParam("playerCount", playerNumber);
        _event.AddParam("playerFame", attacker.fame);

        int hardCoinReward = 0;
        // The summary is looked up by the snapshot's id. When it is found, the online-match hard
        // coin reward is computed from it.
        MatchResultSummary summary = GameFSM.gameData.GetMatchSummaryUsingMatchSnapshotId(_result.matchSnapshot.id);
        if (summary != null)
        {
            hardCoinReward = MatchsFactory.Instance.GetHardsCoindsForOnlineMatchs(summary);
        }
        else
        {
            // -1 separates a missing summary from a real reward of 0.
            hardCoinReward = -1;
        }

        _event.AddParam("resourceRewardHardCoin", hardCoinReward);
        FillUserInfo(ref _event);
    }
    #endregion REPLAYS

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void BackgroundEvent(bool _toBackground)
    {
        // Nothing is logged before initialized is set. Otherwise false maps to
        // returnFromBackground and true maps to goToBackground.
        if (!initialized)
        {
            return;
        }
        string eventName = null;
        if (_toBackground == false)
        {
            eventName = "returnFromBackground";
        }
        else
        {
            eventName = "goToBackground";
        }
        GameEvent ddnaEvent = new GameEvent(eventName);

        // Unlike most events here, no user info is added.
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ForgeWeapon(ProcessStatus _status, GFFResourcesCollection[] _cost, int _hardCost, EquipableItemData _weapon, EquipableItemPrefab _weaponPrefab, int _weaponsUsed, int _weaponsAvaible)
    {
        GameEvent ddnaEvent = new GameEvent("weaponForged");
        FillUserInfo(ref ddnaEvent);
        // A positive hard coin cost is added to the resource costs as one more HARD_COIN entry.
        // For example, two costs plus _hardCost 50 become three entries, with the last being
        // HARD_COIN 50.
        if (_hardCost > 0 && _cost != null)
        {
            // Array.Resize allocates a new array and assigns it to the local parameter, so the
            // caller's array keeps its original length.
            Array.Resize(ref _cost, _cost.Length + 1);
            _cost[_cost.Length - 1] = new GFFResourcesCollection(ResourceTypes.HARD_COIN, _hardCost);
        }
        else if (_hardCost > 0 && _cost == null)
        {
            // With no other costs, the hard coin cost becomes the only entry. When _hardCost is 0
            // or less, _cost is passed on unchanged, including null.
            _cost = new GFFResourcesCollection[1] { new GFFResourcesCollection(ResourceTypes.HARD_COIN, _hardCost) };
        }

        FillResourceCostsForDDNA(ref ddnaEvent, _cost);
        ddnaEvent.AddParam("processStatus", _status);
        // processError is always empty and processTime is always 0 here. Only processStatus comes
        // from the caller.
        ddnaEvent.AddParam("processError", string.Empty);
        ddnaEvent.AddParam("processTime", 0);
        ddnaEvent.AddParam("weaponID", _weapon.id);
        ddnaEvent.AddParam("weaponLevel", _weapon.GetForgeLevel());
        ddnaEvent.AddParam("weaponsAvailable", _weaponsAvaible);
        ddnaEvent.AddParam("weaponsUsed", _weaponsUsed);
        // weaponScore is the weapon's XP at its current level, and weaponLevel is its forge level.
        ddnaEvent.AddParam("weaponScore", _weapon.GetXpCurrentLevel());
        // weaponType is the text form of the prefab's canBeUsedBy value rather than any field of
        // the weapon data.
        ddnaEvent.AddParam("weaponType", _weaponPrefab.equipmentInfo.canBeUsedBy.ToString());
        DDNADesignEvent designEvent = new DDNADesignEvent(ddnaEvent);
    }
    #endregion DDNA Sections
}
