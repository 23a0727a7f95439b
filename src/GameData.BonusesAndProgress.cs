/*
 * Keeps the player's saved state as public fields and wraps them in small accessors that look
 * entries up by an id field with Find, Exists or a dictionary key. Several add methods either skip
 * an id that is already present or replace it, while others just append. Bonus totals come from
 * GetAccumulatedBonus, which resolves each building id of a group in sculptorStatuesBonuses and
 * folds the values as a sum or as a product of one plus each value. The ongoing-match state goes
 * to PlayerPrefs and is saved on each write instead of living in these fields. Deserialize fills
 * this same object from JSON and replaces its collections rather than merging them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The rest of the saved game: bonuses, boosters, statues, unlocks, events, rewards, offers, logs
/// and the markers the city and shop keep between sessions.
/// </summary>
public partial class GameData
{
    /// <summary>Raised with the new state when the VIP subscription starts or is renewed.</summary>
    public static event Action<bool> OnVIPSuscriptionChange;
    /// <summary>Raised when a pending reward is stored (false) or removed (true).</summary>
    public event Action<bool> OnPendingRewardsModified;

    #region Fields

    /// <summary>
    /// GetActiveBoosters returns this list itself, not a copy, so changes made by callers land
    /// here.
    /// </summary>
    public List<ActiveBoosterData> activeBoosters = new List<ActiveBoosterData>();

    /// <summary>Bonus of each sculptor statue of the city, by the statue's building id.</summary>
    public List<BonusData> sculptorStatuesBonuses = new List<BonusData>();
    /// <summary>The statues whose bonus applies to the whole city, by bonus type.</summary>
    public BonusData.Group globalStatueBonuses = new BonusData.Group { bonuses = new Dictionary<BonusTypes, List<string>>() };
    /// <summary>
    /// Looked up by bonusId. AddDonationsBonus appends even when the id is already there, and
    /// RemoveDonation removes every entry with the id.
    /// </summary>
    public List<BonusData> clanDonationsBonuses = new List<BonusData>();
    /// <summary>
    /// Looked up by reason and type together; GetGeneralBonus returns the first match or null.
    /// </summary>
    public List<GeneralBonusData> generalBonuses = new List<GeneralBonusData>();
    /// <summary>The bonus and the statue being built, kept until the statue is accepted.</summary>
    public BonusData cacheBonusData;
    /// <summary>
    /// Holds only the statue's BuildingData (see AddCacheStatueBuilding), not the statue object.
    /// </summary>
    public BuildingData cacheStatueBuilding;

    /// <summary>Statues owned, by statue id.</summary>
    public Dictionary<string, uint> statues = new Dictionary<string, uint>();
    /// <summary>
    /// The methods in this class only ever set these three flags to true, through their Consume
    /// methods.
    /// </summary>
    public bool firstSilverStatueOpened;
    public bool fourthCombatDisputed;
    public bool fifthCombatDisputed;

    /// <summary>
    /// RegisterNewFighterUnlocked keeps each group in this list once.
    /// </summary>
    public List<FighterTypeUnlockSO.UnlockGroup> fightersUnlocked = new List<FighterTypeUnlockSO.UnlockGroup>();
    /// <summary>Fighter types bought and not yet handed to the player.</summary>
    public List<FighterTypeUnlockSO.UnlockGroup> fightersUnlockedByInApp = new List<FighterTypeUnlockSO.UnlockGroup>();
    /// <summary>
    /// Null means no fighter is waiting to be hired; ThereIsAPendingFighterToHire tests exactly
    /// that.
    /// </summary>
    public FighterData pendingFighterToHire;

    /// <summary>
    /// Holds one entry per tint key, created the first time AddTintToInventory sees the key.
    /// </summary>
    public List<TintReward.InventoryItem> inventoryOfTints = new List<TintReward.InventoryItem>();
    public int[] tintOffer;
    public DateTime nextTintOffer;

    public Dictionary<ResourceTypes, LimiterResourceData> tokensOnLimit = new Dictionary<ResourceTypes, LimiterResourceData>();

    public ClanWarsData clanWarsData;
    public ClanWarsData previousClanWarsData;
    public int clanXP;

    /// <summary>
    /// Non-gift rewards in the order they were stored; GetFirstPendingReward reads index 0, the
    /// oldest. Gift rewards go to the next list instead.
    /// </summary>
    public List<RewardsRegistry.SaveableRegistry> pendingRewards = new List<RewardsRegistry.SaveableRegistry>();
    public List<RewardsRegistry.SaveableRegistry> pendingRewardsFromGifts = new List<RewardsRegistry.SaveableRegistry>();

    /// <summary>
    /// Keyed by message id, so registering a known id overwrites the entry. Any ordering comes only
    /// from the sort in GetOnlineMessagesLog.
    /// </summary>
    public Dictionary<string, OnlineMessage> onlineMessagesLog = new Dictionary<string, OnlineMessage>();
    /// <summary>Results of the multiplayer matches played against the player, newest first.</summary>
    public List<MatchResultSummary> matchResultsLog = new List<MatchResultSummary>();
    /// <summary>
    /// Each call to LogMultiplayerMatch increments exactly one of these two counters.
    /// </summary>
    public int multiplayerMatchesWon;
    public int multiplayerMatchesLost;

    /// <summary>Events that are not shown any more, by event id.</summary>
    public Dictionary<string, bool> inactiveEvents = new Dictionary<string, bool>();

    /// <summary>
    /// Null means there is no special offer.
    /// </summary>
    public GameOfferProperties specialOfferProperties;
    public bool isStarterPackSet;
    /// <summary>
    /// AddOfferToConsumedOffer keeps each offer id in this list once.
    /// </summary>
    public List<string> consumedOffers = new List<string>();
    /// <summary>Times each shop item was bought, by its in-game name.</summary>
    public Dictionary<string, int> purchases = new Dictionary<string, int>();
    /// <summary>
    /// Starts at the smallest DateTime value, so GetImVIP is false and any real expiry date counts
    /// as later until one is registered.
    /// </summary>
    public DateTime subscriptionExpirationDate;
    /// <summary>
    /// Also starts at the smallest DateTime value, so TimeLeftToFreeVIPChest reports the chest as
    /// open until a date is set.
    /// </summary>
    public DateTime freeVIPChestDate;
    /// <summary>
    /// AddHardCoinsToSavings adds to this total and ConsumeHardCoinsSavings sets it back to zero.
    /// </summary>
    public int hardCoinsSavings;

    /// <summary>
    /// HasUniqueId treats both null and empty as having no id.
    /// </summary>
    public string uniqueDeviceId;

    /// <summary>Items given by each loot table, by table name and item path.</summary>
    public Dictionary<string, Dictionary<string, int>> itemsChosen = new Dictionary<string, Dictionary<string, int>>();
    /// <summary>
    /// RemoveObstacle keeps each id once; the checks use List.Contains, so their cost grows with
    /// the list.
    /// </summary>
    public List<string> removedObstacles = new List<string>();
    /// <summary>Forge wildcards: each one is given a slot of its own when it is added.</summary>
    public Inventory<EquipableItemData> forgeWildcards = NewWildcardsInventory();

    #endregion

    #region Bonuses

    /// <summary>
    /// The summed (_additive) or multiplied (1 + value each) bonus of the group's statues for the
    /// type, optionally of one property only; 0 or 1 when none applies.
    /// </summary>
    public float GetAccumulatedBonus(BonusTypes _type, BonusData.Group _group, bool _additive, string _property = null)
    {
        // Starts from the identity of the chosen fold (0 for a sum, 1 for a product), which is
        // also what is returned when nothing applies.
        float result = _additive ? 0f : 1f;
        // A null list means the group holds no statue for this bonus type.
        List<string> buildingsIds = _group.GetBuildingsIds(_type);
        if (buildingsIds == null)
            return result;

        foreach (string buildingId in buildingsIds)
        {
            // Each id is resolved against sculptorStatuesBonuses, and an id with no stored bonus
            // there is skipped.
            BonusData bonus = GetStatueBonusData(buildingId);
            // The stored type is checked again. When _property is given, only bonuses whose
            // randomProperty equals it count.
            if (bonus == null || bonus.bonusType != _type || (_property != null && bonus.randomProperty != _property))
                continue;
            // Example: cached values 0.1 and 0.2 give 0.3 when additive and 1.1 × 1.2 = 1.32 when
            // multiplied.
            result = _additive ? result + bonus.cachedValue : result * (1f + bonus.cachedValue);
        }
        return result;
    }

    public float GetGlobalAccumulatedBonus(BonusTypes _type, bool _additive = true, string _property = null)
    {
        // Applies the fold to globalStatueBonuses and sums by default.
        return GetAccumulatedBonus(_type, globalStatueBonuses, _additive, _property);
    }

    /// <summary>The global fighter-stats bonus of each stat of the given stats.</summary>
    public Dictionary<StatType, float> GetGlobalAccumulatedStatsBonus(FighterStats _stats)
    {
        Dictionary<StatType, float> result = new Dictionary<StatType, float>();
        // Produces one entry per base stat, keyed by stat type; if two base stats share a type,
        // the later one overwrites the earlier.
        foreach (FighterStatSO.SerializableFighterStat baseStat in _stats.baseStats)
        {
            // Each stat uses its own name as the property filter on the FIGHTER_STATS bonuses.
            result[baseStat.stat.statType] = GetGlobalAccumulatedBonus(BonusTypes.FIGHTER_STATS, true, baseStat.stat.name);
        }
        return result;
    }

    public float GetAccumulatedDonationsBonuses(BonusTypes _type, bool _additive, string _property = null)
    {
        // Uses the same fold as GetAccumulatedBonus, but runs directly over every clan donation
        // bonus with no group or building lookup.
        float result = _additive ? 0f : 1f;
        foreach (BonusData bonus in clanDonationsBonuses)
        {
            if (bonus.bonusType != _type || (_property != null && bonus.randomProperty != _property))
                continue;
            result = _additive ? result + bonus.cachedValue : result * (1f + bonus.cachedValue);
        }
        return result;
    }

    public GeneralBonusData GetGeneralBonus(GeneralBonusReason _reason, BonusTypes _type)
    {
        return generalBonuses.Find(b => b.bonusReason == _reason && b.bonusType == _type);
    }

    public void AddDonationsBonus(BonusData _bonusData, string _id, float _value, ResourceTypes _associatedResource, DateTime _expirationDate)
    {
        // The passed object is changed in place and then stored, so the caller's instance becomes
        // the list entry.
        _bonusData.bonusId = _id;
        _bonusData.cachedValue = _value;
        _bonusData.associatedResource = _associatedResource;
        _bonusData.SetExpirationDate(_expirationDate);
        clanDonationsBonuses.Add(_bonusData);
    }

    public BonusData GetDonationBonusData(string _bonusId)
    {
        return clanDonationsBonuses.Find(b => b.bonusId == _bonusId);
    }

    public void RemoveDonation(string _bonusId)
    {
        clanDonationsBonuses.RemoveAll(b => b.bonusId == _bonusId);
    }

    public bool HasSomeDonationActive()
    {
        // Counts entries only and does not check their expiration dates.
        return clanDonationsBonuses.Count > 0;
    }

    public BonusData GetStatueBonusData(string _buildingId)
    {
        // Returns the first bonus with this building id, or null.
        return sculptorStatuesBonuses.Find(b => b.buildingId == _buildingId);
    }

    public void AddSculptorStatueBonus(BonusData _bonus)
    {
        // Dropping any earlier bonus for the building first means adding through this method
        // leaves one bonus per building.
        sculptorStatuesBonuses.RemoveAll(b => b.buildingId == _bonus.buildingId);
        sculptorStatuesBonuses.Add(_bonus);
    }

    public void RemoveSculptorStatueBonus(BonusData _bonus)
    {
        // Matches the given object, not its building id.
        sculptorStatuesBonuses.Remove(_bonus);
    }

    public void RegisterGlobalStatueBonus(BonusData _bonus)
    {
        globalStatueBonuses.RegisterBonus(_bonus);
    }

    public void RemoveGlobalStatueBonus(BonusData _bonus)
    {
        globalStatueBonuses.RemoveBonus(_bonus);
    }

    public void AddCacheBonusData(BonusData _bonus)
    {
        // Overwrites any bonus cached earlier, so only one is held at a time.
        cacheBonusData = _bonus;
    }

    public BonusData GetCacheBonusData()
    {
        return cacheBonusData;
    }

    public void RemoveCacheBonusData()
    {
        cacheBonusData = null;
    }

    public void AddCacheStatueBuilding(SculptorStatue _statue)
    {
        cacheStatueBuilding = _statue.BuildingData;
    }

    public BuildingData GetCacheStatueBuilding()
    {
        return cacheStatueBuilding;
    }

    public void RemoveCacheStatueBuilding()
    {
        cacheStatueBuilding = null;
    }

    #endregion

    #region Boosters

    public List<ActiveBoosterData> GetActiveBoosters()
    {
        return activeBoosters;
    }

    public void AddActiveBooster(ActiveBoosterData _booster)
    {
        activeBoosters.Add(_booster);
    }

    public void RemoveActiveBooster(ActiveBoosterData _booster)
    {
        activeBoosters.Remove(_booster);
    }

    #endregion

    #region City, inventories and fighters

    public void AddBuilding(string _id, BuildingData _building)
    {
        // Setting by key adds a new id or replaces the building already stored under it.
        buildings[_id] = _building;
    }

    public bool IsObstacleRemoved(string _id)
    {
        return removedObstacles.Contains(_id);
    }

    public void RemoveObstacle(string _id)
    {
        // The id is added only when it is absent, so each obstacle appears once.
        if (!removedObstacles.Contains(_id))
            removedObstacles.Add(_id);
    }

    public bool AddArmoryItem(EquipableItemData _item, bool _isNew = false)
    {
        return armory.AddItem(_item, _isNew);
    }

    public bool AddArmoryItem(EquipableItemData _item, SlotType _slot, bool _isNew = false)
    {
        return armory.AddItem(_item, _slot, _isNew);
    }

    public void AddArmorySlots(int _quantity)
    {
        armory.AddSlots(_quantity);
    }

    public void AddConsumableSlots(int _quantity)
    {
        inventoryConsumable.AddSlots(_quantity);
    }

    public void ReserveSpaceForArmoryItem()
    {
        // Each call reserves one generic slot.
        armory.ReserveSlot(SlotType.Generic);
    }

    public void ReserveSpaceForConsumableItem()
    {
        inventoryConsumable.ReserveSlot(SlotType.Generic);
    }

    public void ClearArmoryReservedSlots()
    {
        armory.ClearAllReservedSlots();
    }

    public void ClearConsumableReservedSlots()
    {
        inventoryConsumable.ClearAllReservedSlots();
    }

    public void RecoverArmoryItem(string _id)
    {
        armory.RecoverItem(_id);
    }

    public void RecoverConsumableItem(string _id)
    {
        inventoryConsumable.RecoverItem(_id);
    }

    public void ClearArmoryRecoverItems()
    {
        armory.ClearRecoverItems();
    }

    public void ClearConsumableRecoverItems()
    {
        inventoryConsumable.ClearRecoverItems();
    }

    private static Inventory<EquipableItemData> NewWildcardsInventory()
    {
        // Static so it can serve as the field initializer of forgeWildcards.
        Inventory<EquipableItemData> inventory = new Inventory<EquipableItemData>();
        inventory.Init(0, false);
        return inventory;
    }

    /// <summary>Wildcards take no armory space: each gets a slot of its type in their own inventory.</summary>
    public void AddForgeWildcard(EquipableItemData _item, SlotType _slot, bool _isNew = false)
    {
        // The slot is added before the item, so the inventory has room of that slot type when
        // AddItem runs.
        forgeWildcards.AddSlots(_slot, 1);
        forgeWildcards.AddItem(_item, _slot, _isNew);
    }

    public void RemoveForgeWildCard(EquipableItemData _item, bool _canBeRecovered = true)
    {
        forgeWildcards.RemoveItem(_item, _canBeRecovered);
    }

    public void AddTintToInventory(TintReward _tint, int _quantity)
    {
        AddTintToInventory(_tint.key, _quantity, _tint.TintType);
    }

    /// <summary>Adds uses of the tint (a negative quantity takes them away).</summary>
    public void AddTintToInventory(string _key, int _quantity, TintType _tintType)
    {
        // Looks the tint up by key; a missing key gets a new entry with zero uses, which then
        // receives the quantity.
        TintReward.InventoryItem item = inventoryOfTints.Find(t => t.key == _key);
        if (item == null)
        {
            // The tint type is recorded only when the entry is created; later calls with another
            // type leave it unchanged.
            item = new TintReward.InventoryItem { key = _key, tintType = _tintType };
            inventoryOfTints.Add(item);
        }
        item.uses += _quantity;
    }

    /// <summary>Which task the fighter is busy with; NONE when free.</summary>
    public TaskTypes GetFighterCurrentTask(FighterData _fighter)
    {
        // Without saved tasks, the fighter counts as free.
        if (taskSaveGame != null && taskSaveGame.activeTasks != null)
        {
            foreach (Reborn.TaskManaging.Task<TaskTypes> task in taskSaveGame.activeTasks.Values)
            {
                // A fighter is busy if it is either the target or the source of a task; the first
                // such task in the dictionary's enumeration order decides the result.
                if (task.targetId == _fighter.id || task.sourceId == _fighter.id)
                    return task.type;
            }
        }
        return TaskTypes.NONE;
    }

    public int GetFightersAverageMetalevel()
    {
        // The int cast truncates: metalevels 3, 4 and 4 average 3.67 and return 3. An empty roster
        // returns 0, which keeps Average from throwing on an empty sequence.
        return fighters.Count == 0 ? 0 : (int)fighters.Average(f => f.GetMetaLevel());
    }

    public int GetBestFightersAverageMetalevel()
    {
        List<FighterData> best = GetBest3Fighters();
        // Truncates the same way, over the fighters GetBest3Fighters returns; an empty result
        // gives 0.
        return best.Count == 0 ? 0 : (int)best.Average(f => f.GetMetaLevel());
    }

    /// <summary>The metalevel that the average power of the best fighters stands for.</summary>
    public int GetFightersTweakedMetalevel()
    {
        List<FighterData> best = GetBest3Fighters();
        // Integer division: a value of 1000 from GetBestFightersPower over 3 fighters gives 333.
        // No fighters gives 0, avoiding a division by zero.
        int averagePower = best.Count == 0 ? 0 : GetBestFightersPower() / best.Count;
        // Passes the enum's default (zero) value as the fighter type, not the type of any of these
        // fighters.
        return FighterManager.Instance.GetMetaLevelBasedOnPower(default(FighterTypes), averagePower, false);
    }

    public void SetPendingFighterToHire(FighterData _fighter)
    {
        pendingFighterToHire = _fighter;
    }

    public FighterData GetPendingFighterToHire()
    {
        return pendingFighterToHire;
    }

    public void RemovePendingFighterToHire()
    {
        pendingFighterToHire = null;
    }

    public bool ThereIsAPendingFighterToHire()
    {
        return pendingFighterToHire != null;
    }

    public bool IsFighterUnlocked(FighterTypeUnlockSO.UnlockGroup _group)
    {
        return fightersUnlocked.Contains(_group);
    }

    public void RegisterNewFighterUnlocked(FighterTypeUnlockSO.UnlockGroup _group)
    {
        // The group is added only when absent, so each appears once.
        if (!fightersUnlocked.Contains(_group))
            fightersUnlocked.Add(_group);
    }

    public void RegisterNewFighterUnlockedByInApp(FighterTypeUnlockSO.UnlockGroup _group)
    {
        // The group is added only when absent here too.
        if (!fightersUnlockedByInApp.Contains(_group))
            fightersUnlockedByInApp.Add(_group);
    }

    public bool IsThisFigtherUnlockByInApp(FighterTypeUnlockSO.UnlockGroup _group)
    {
        return fightersUnlockedByInApp.Contains(_group);
    }

    public void RemoveFigtherUnlockedByInApp(FighterTypeUnlockSO.UnlockGroup _group)
    {
        // List.Remove drops only the first matching group.
        fightersUnlockedByInApp.Remove(_group);
    }

    public bool ThereIsNewFighterTypeUnlockByInApp()
    {
        return fightersUnlockedByInApp.Count > 0;
    }

    public bool IsResourceUnlocked(ResourceTypes _resource)
    {
        // The enum's name is the key in both resources and scrambledData; finding it in either one
        // counts as unlocked.
        string name = _resource.ToString();
        return resources.ContainsKey(name) || (scrambledData != null && scrambledData.ContainsKey(name));
    }

    /// <summary>How far the player got: the campaign missions played.</summary>
    public int GetProgressValue()
    {
        // Counts mission entries across every path of every campaign and skips null campaigns,
        // paths and mission lists. Example: two paths with 3 and 5 entries give 8.
        int played = 0;
        if (progress != null && progress.campaignProgress != null)
        {
            foreach (GameProgress.CampaignProgress campaign in progress.campaignProgress.Values)
            {
                if (campaign == null || campaign.pathProgress == null)
                    continue;
                foreach (GameProgress.CampaignProgress.PathProgress path in campaign.pathProgress.Values)
                {
                    if (path != null && path.missionsData != null)
                        played += path.missionsData.Count;
                }
            }
        }
        return played;
    }

    #endregion

    #region Tutorial

    public void AddTutorialStage(Type _stage, Tutorial.TutorialSaveInfo _info)
    {
        // Adds the stage's info or replaces it.
        tutorialStages[_stage] = _info;
    }

    public void MarkTutorialStageConsumed(Type _stage)
    {
        // Expects the stage to have been added with AddTutorialStage first; the stored info is
        // changed in place.
        tutorialStages[_stage].consumed = true;
    }

    public void MarkTutorialStageAddedResources(Type _stage)
    {
        tutorialStages[_stage].hasAddedResources = true;
    }

    #endregion

    #region Statues

    public uint GetOwnedStatues(StatueSO _statue)
    {
        uint count;
        // A statue that was never recorded reads as 0.
        return statues.TryGetValue(_statue.id, out count) ? count : 0u;
    }

    public void SetStatues(StatueSO _statue, uint _count)
    {
        // Overwrites the count outright instead of adding to it.
        statues[_statue.id] = _count;
    }

    public void AddStatue(StatueSO _statue, uint _count = 1)
    {
        // A missing statue starts from 0, so the first AddStatue stores _count.
        statues[_statue.id] = GetOwnedStatues(_statue) + _count;
    }

    public void UseStatue(StatueSO _statue)
    {
        uint count = GetOwnedStatues(_statue);
        // The check keeps the unsigned count from wrapping to its maximum value; using a statue
        // that is not owned leaves the count at zero.
        if (count > 0)
            statues[_statue.id] = count - 1;
    }

    public bool IsFirtSilverStatueOpened()
    {
        return firstSilverStatueOpened;
    }

    public void ConsumeSilverStatue()
    {
        firstSilverStatueOpened = true;
    }

    public bool Is4thCombatDisputed()
    {
        return fourthCombatDisputed;
    }

    public void Consume4thCombat()
    {
        fourthCombatDisputed = true;
    }

    public bool Is5thCombatDisputed()
    {
        return fifthCombatDisputed;
    }

    public void Consume5thCombat()
    {
        fifthCombatDisputed = true;
    }

    #endregion

    #region Campaign and events

    public void SetCampaignProgress(string _campaignId, GameProgress.CampaignProgress _campaignProgress)
    {
        // Creates the dictionary on first use, so a save without campaign progress can still take
        // entries.
        if (progress.campaignProgress == null)
            progress.campaignProgress = new Dictionary<string, GameProgress.CampaignProgress>();
        // Adds the campaign's progress or replaces it.
        progress.campaignProgress[_campaignId] = _campaignProgress;
    }

    public void UnlockCampaignPathIfNeeded(string _campaignId, string _pathId)
    {
        progress.GetCampaignProgress(_campaignId).UnlockPathIfNeeded(_pathId);
    }

    public void CampaignProgressClaimChest(string _campaignId, string _pathId, string _chestId)
    {
        progress.GetCampaignProgress(_campaignId).ClaimChest(_pathId, _chestId);
    }

    public void RemoveCampaignProgressRandomMatch(string _campaignId, string _matchId)
    {
        progress.GetCampaignProgress(_campaignId).RemoveRandomMatch(_matchId);
    }

    /// <summary>The data of the live event going on now.</summary>
    public LiveEventData GetLiveEventData()
    {
        SerializableLiveEvent currentEvent = LiveEventManager.Instance.currentEvent;
        // With no current event this returns null; otherwise the event's data id is the key into
        // the saved events.
        return currentEvent == null ? null : GetLiveEventData(currentEvent.GetEventDataID());
    }

    /// <summary>Starts keeping the event's progress, unless it is kept already.</summary>
    public void AddNewEvent(SerializableLiveEvent _event)
    {
        string id = _event.GetEventDataID();
        // An event that is already kept is left as it is, so its progress is not reset.
        if (liveEvents.ContainsKey(id))
            return;
        // A new entry starts marked new, at stage -1 (no stage reached), with the event's attempt
        // count as lives and an empty extra-data map.
        liveEvents[id] = new LiveEventData { eventId = id, isNew = true, stageIndex = -1, livesLeft = _event.GetLiveAttemps(), extraData = new Dictionary<string, string>() };
    }

    public bool IsEventAlreadyAdded(string _eventId)
    {
        return liveEvents.ContainsKey(_eventId);
    }

    public bool IsEventCompleted(string _eventId)
    {
        LiveEventData data = GetLiveEventData(_eventId);
        // An unknown event counts as not completed.
        return data != null && data.isCompleted;
    }

    public void CompleteEvent(string _eventId)
    {
        LiveEventData data = GetLiveEventData(_eventId);
        // An unknown id is ignored.
        if (data != null)
            data.isCompleted = true;
    }

    /// <summary>The last stage reached in the event; -1 before any.</summary>
    public int GetCurrentStageByEventId(string _eventId)
    {
        LiveEventData data = GetLiveEventData(_eventId);
        // An unknown event also gives -1.
        return data != null ? data.stageIndex : -1;
    }

    public void MarkSpecialRewardToBeClaimed(string _eventId)
    {
        LiveEventData data = GetLiveEventData(_eventId);
        if (data != null)
        {
            data.hasRewardToBeClaimed = true;
            // The stored reward is whatever LiveEventManager reports as current, wrapped in its
            // saveable form; it is not looked up by _eventId.
            data.eventReward = new RewardsRegistry.SaveableRegistry(LiveEventManager.Instance.GetCurrentRewardFromEvent());
        }
    }

    public void DeleteMultiplayerEvent(string _eventId)
    {
        // Removes every event with the id.
        multiplayerEvents.RemoveAll(e => e.eventId == _eventId);
    }

    /// <summary>The multiplayer events the fighter is configured in.</summary>
    public List<MultiplayerEventData> SearchFighterFromMultiplayerEvents(FighterData _fighter)
    {
        // Events without a fighter config are skipped instead of being dereferenced.
        return multiplayerEvents.FindAll(e => e.fightersConfig != null && e.fightersConfig.Exists(c => c.fighterId == _fighter.id));
    }

    public void LogMultiplayerMatch(bool _won)
    {
        if (_won)
            multiplayerMatchesWon++;
        else
            multiplayerMatchesLost++;
    }

    #endregion

    #region Ongoing match (kept in PlayerPrefs, so that a killed game still knows)

    /// <summary>
    /// These keys are how the ongoing-match state is stored in PlayerPrefs; renaming one leaves
    /// values written under the old key unread.
    /// </summary>
    private const string ONGOING_MATCH_FIGHTERS_KEY = "OnGoingMatchFighters";
    private const string ONGOING_MATCH_FAME_PENALTY_KEY = "OnGoingMatchFamePenalty";
    private const string ONGOING_MATCH_LIVE_EVENT_KEY = "OnGoingMatchLiveEventId";
    private const string MULTIPLAYER_TIME_OUT_KEY = "MultiplayerTimeOut";

    public void SetFightersForOnGoingMatch_PlayerPrefs(AbstractFighter[] _fighters, int _famePenalty, string _liveEventId)
    {
        // Stores the fighter ids joined by commas, so ids a, b and c become "a,b,c";
        // GetFighterIdsForPenalty splits them back apart.
        PlayerPrefs.SetString(ONGOING_MATCH_FIGHTERS_KEY, string.Join(",", _fighters.Select(f => f.Data.id).ToArray()));
        PlayerPrefs.SetInt(ONGOING_MATCH_FAME_PENALTY_KEY, _famePenalty);
        // A null event id is stored as an empty string.
        PlayerPrefs.SetString(ONGOING_MATCH_LIVE_EVENT_KEY, _liveEventId ?? string.Empty);
        // PlayerPrefs.Save writes to disk now instead of waiting for a normal quit.
        PlayerPrefs.Save();
    }

    public void ClearFightersForOnGoingMatch()
    {
        // An empty fighters string is what ThereIsAnOnGoingMatch reads as no match; the time-out
        // flag is cleared along with the rest.
        PlayerPrefs.SetString(ONGOING_MATCH_FIGHTERS_KEY, string.Empty);
        PlayerPrefs.SetInt(ONGOING_MATCH_FAME_PENALTY_KEY, 0);
        PlayerPrefs.SetString(ONGOING_MATCH_LIVE_EVENT_KEY, string.Empty);
        PlayerPrefs.SetInt(MULTIPLAYER_TIME_OUT_KEY, 0);
        PlayerPrefs.Save();
    }

    public bool ThereIsAnOnGoingMatch()
    {
        // Any non-empty fighters string means a match was started and not yet cleared.
        return !string.IsNullOrEmpty(PlayerPrefs.GetString(ONGOING_MATCH_FIGHTERS_KEY, string.Empty));
    }

    public List<string> GetFighterIdsForPenalty()
    {
        string ids = PlayerPrefs.GetString(ONGOING_MATCH_FIGHTERS_KEY, string.Empty);
        // RemoveEmptyEntries makes an empty or missing value produce an empty list instead of a
        // list holding one empty id.
        return ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    public int GetFamePenalty()
    {
        // Returns 0 when the value was never set or has been cleared.
        return PlayerPrefs.GetInt(ONGOING_MATCH_FAME_PENALTY_KEY, 0);
    }

    public void SetMultiplayerTimeOut(int _timeOut)
    {
        PlayerPrefs.SetInt(MULTIPLAYER_TIME_OUT_KEY, _timeOut);
        PlayerPrefs.Save();
    }

    public bool LastMultiplayerOverTimeOut()
    {
        // Only the stored value 1 counts; any other value, including the default 0, gives false.
        return PlayerPrefs.GetInt(MULTIPLAYER_TIME_OUT_KEY, 0) == 1;
    }

    #endregion

    #region Rewards

    /// <summary>Keeps the rewards to be claimed later (gifts apart), replacing a stored one of the same id.</summary>
    public void StorePendingReward(RewardsRegistry _registry)
    {
        // Removing first means a registry with a known id replaces the stored one, whichever of
        // the two lists it was in.
        RemoveStoredRegistry(_registry);
        // The registry's isAGift flag picks the target list.
        List<RewardsRegistry.SaveableRegistry> pending = _registry.isAGift ? pendingRewardsFromGifts : pendingRewards;
        pending.Add(new RewardsRegistry.SaveableRegistry(_registry));
        if (OnPendingRewardsModified != null)
            OnPendingRewardsModified(false);
    }

    /// <summary>The oldest pending reward (of the gifts, or of the others); null when there is none.</summary>
    public RewardsRegistry GetFirstPendingReward(bool _fromGifts)
    {
        List<RewardsRegistry.SaveableRegistry> pending = _fromGifts ? pendingRewardsFromGifts : pendingRewards;
        // Each call rebuilds the registry from its saved form; the entry stays in the list.
        return pending.Count > 0 ? pending[0].LoadRegistry() : null;
    }

    public bool IsRewardRegistryAlreadyStored(RewardsRegistry _registry)
    {
        // Checks both lists by id.
        return pendingRewards.Exists(r => r.id == _registry.Id) || pendingRewardsFromGifts.Exists(r => r.id == _registry.Id);
    }

    public void RemoveRewardsReigstry(RewardsRegistry _registry)
    {
        RemoveStoredRegistry(_registry);
        // The event fires with true even when nothing matched the id.
        if (OnPendingRewardsModified != null)
            OnPendingRewardsModified(true);
    }

    private void RemoveStoredRegistry(RewardsRegistry _registry)
    {
        // Drops every entry with the registry's id from both lists.
        pendingRewards.RemoveAll(r => r.id == _registry.Id);
        pendingRewardsFromGifts.RemoveAll(r => r.id == _registry.Id);
    }

    /// <summary>Counts one more time the loot table gave the item.</summary>
    public void AddItemChosen(string _tableName, string _itemPath)
    {
        // Creates the table's map on first use. A missing item reads as 0 from TryGetValue, so the
        // first call stores 1.
        Dictionary<string, int> items;
        if (!itemsChosen.TryGetValue(_tableName, out items))
        {
            items = new Dictionary<string, int>();
            itemsChosen[_tableName] = items;
        }
        int count;
        items.TryGetValue(_itemPath, out count);
        items[_itemPath] = count + 1;
    }

    public int FindItemPoppedCount(string _tableName, string _itemPath)
    {
        Dictionary<string, int> items;
        int count;
        // Returns 0 when either the table or the item is unknown.
        return itemsChosen.TryGetValue(_tableName, out items) && items.TryGetValue(_itemPath, out count) ? count : 0;
    }

    public void RemoveItemChosen(string _tableName, string _itemPath, int _quantity)
    {
        Dictionary<string, int> items;
        int count;
        // Unknown tables and items are left alone.
        if (!itemsChosen.TryGetValue(_tableName, out items) || !items.TryGetValue(_itemPath, out count))
            return;
        // Example: a count of 3 minus 2 leaves 1, while minus 3 or more removes the entry, so no
        // count is kept at zero or below.
        count -= _quantity;
        if (count > 0)
            items[_itemPath] = count;
        else
            items.Remove(_itemPath);
    }

    #endregion

    #region Online messages and match results

    /// <summary>The logged messages, newest first.</summary>
    public List<OnlineMessage> GetOnlineMessagesLog()
    {
        // Sorts by deliveryDate into a new list on every call, because the dictionary itself has
        // no order.
        return onlineMessagesLog.Values.OrderByDescending(m => m.deliveryDate).ToList();
    }

    public void RegisterOnlineMessagesInLog(List<OnlineMessage> _messages)
    {
        foreach (OnlineMessage message in _messages)
            RegisterSingleOnlineMessageInLog(message);
    }

    public void RegisterSingleOnlineMessageInLog(OnlineMessage _message)
    {
        // Setting by id replaces a message already stored with that id.
        onlineMessagesLog[_message.id] = _message;
    }

    public bool IsOnlineMessageAlreadyRegistered(string _id)
    {
        return onlineMessagesLog.ContainsKey(_id);
    }

    public bool RemoveOnlineMessage(string _id)
    {
        // Returns true only when a message was actually removed.
        return onlineMessagesLog.Remove(_id);
    }

    /// <summary>A copy of the results log, newest first.</summary>
    public List<MatchResultSummary> GetMatchResultsLog()
    {
        // Callers can reorder or shorten the returned list without touching the log, though the
        // summaries in it are the same objects.
        return new List<MatchResultSummary>(matchResultsLog);
    }

    public void RegisterMachsResultsInLog(List<MatchResultSummary> _summaries)
    {
        // Appends the summaries and then sorts by matchDate descending to keep the newest first.
        // Summaries already in the log are not filtered out.
        matchResultsLog.AddRange(_summaries);
        matchResultsLog.Sort((x, y) => y.matchDate.CompareTo(x.matchDate));
    }

    public bool IsMatchResultSummaryAlreadyRegistered(string _id)
    {
        return matchResultsLog.Exists(s => s.GetId() == _id);
    }

    public void RemoveMatchSummary(string _id)
    {
        // Removes every summary with the id.
        matchResultsLog.RemoveAll(s => s.GetId() == _id);
    }

    public MatchResultSummary GetMatchSummary(string _id)
    {
        return matchResultsLog.Find(s => s.GetId() == _id);
    }

    public MatchResultSummary GetMatchSummaryUsingMatchSnapshotId(string _matchSnapshotId)
    {
        // Matches on matchSnapshotId rather than on GetId.
        return matchResultsLog.Find(s => s.matchSnapshotId == _matchSnapshotId);
    }

    #endregion

    #region Shop, offers and VIP

    public void SetSpecialOfferInfo(GameOfferProperties _properties)
    {
        specialOfferProperties = _properties;
    }

    public bool ThereIsASpecialOffer()
    {
        return specialOfferProperties != null;
    }

    public GameOfferProperties GetSpecialOfferProperties()
    {
        return specialOfferProperties;
    }

    public void AddOfferToConsumedOffer(string _offerId)
    {
        if (!consumedOffers.Contains(_offerId))
            consumedOffers.Add(_offerId);
    }

    public void ConsumeOffer(string _offerId)
    {
        // Behaves exactly like AddOfferToConsumedOffer.
        AddOfferToConsumedOffer(_offerId);
    }

    public bool IsConsumableOfferConsumed(string _offerId)
    {
        return consumedOffers.Contains(_offerId);
    }

    public void RegisterPurchase(string _itemName)
    {
        int count;
        // A missing name reads as 0, so the first purchase stores 1.
        purchases.TryGetValue(_itemName, out count);
        purchases[_itemName] = count + 1;
    }

    /// <summary>
    /// Takes the subscription's expiry date when it is later than the one kept; false when it is
    /// not (the purchase was registered already).
    /// </summary>
    public bool UpdateSubscriptionExpirationDate(DateTime _expirationDate)
    {
        // Equal or earlier dates are ignored, so the event fires only when the expiry date moves
        // forward.
        if (_expirationDate <= subscriptionExpirationDate)
            return false;
        subscriptionExpirationDate = _expirationDate;
        if (OnVIPSuscriptionChange != null)
            OnVIPSuscriptionChange(GetImVIP());
        return true;
    }

    /// <summary>True while the VIP subscription has not expired (by server time).</summary>
    public bool GetImVIP(bool _unSafeValue = false)
    {
        // Compares with TimeManager's server time, not the device clock.
        return subscriptionExpirationDate > TimeManager.Instance.GetServerTime();
    }

    /// <summary>True when the free VIP chest can be opened; else the seconds left until then.</summary>
    public bool TimeLeftToFreeVIPChest(DateTime _now, out float _timeLeft)
    {
        // Example: 90 seconds before the date gives false with 90; at or after the date it gives
        // true with 0, since Max keeps the time from going negative.
        _timeLeft = Mathf.Max(0f, (float)(freeVIPChestDate - _now).TotalSeconds);
        return _now >= freeVIPChestDate;
    }

    public void SetTimeLeftToFreeVIPChest(DateTime _date)
    {
        freeVIPChestDate = _date;
    }

    /// <summary>Seconds left until the chest can be opened again; 0 or less when it can.</summary>
    public double TimeToOpenChest(string _chestKey, DateTime _now, double _hoursToOpen)
    {
        DateTime opened;
        // A chest that was never opened returns 0, meaning it can be opened now.
        if (!merchantChestOpeningTime.TryGetValue(_chestKey, out opened))
            return 0d;
        // Example: opened 2 hours ago with _hoursToOpen 3 gives 3600 seconds; once the period has
        // passed the result turns negative.
        return (opened.AddHours(_hoursToOpen) - _now).TotalSeconds;
    }

    public void AddOpenChest(string _chestKey, DateTime _date)
    {
        // Replaces any earlier opening time for the key.
        merchantChestOpeningTime[_chestKey] = _date;
    }

    public void DeleteOpenChest(string _chestKey)
    {
        merchantChestOpeningTime.Remove(_chestKey);
    }

    public void AddHardCoinsToSavings(int _quantity)
    {
        hardCoinsSavings += _quantity;
    }

    public int GetHardCoinsSavings()
    {
        return hardCoinsSavings;
    }

    public void ConsumeHardCoinsSavings()
    {
        // Zeroes the whole amount instead of subtracting a part.
        hardCoinsSavings = 0;
    }

    #endregion

    #region Device and serialization

    public bool HasUniqueId()
    {
        return !string.IsNullOrEmpty(uniqueDeviceId);
    }

    public string GetUniqueDeviceId()
    {
        return uniqueDeviceId;
    }

    public void SetNewUniqueDeviceId(string _id)
    {
        uniqueDeviceId = _id;
    }

    /// <summary>Fills this data from a snapshot (the text Serialize writes); false when there is none.</summary>
    public bool Deserialize(string _serializedData)
    {
        // Null or empty text leaves the data unchanged.
        if (string.IsNullOrEmpty(_serializedData))
            return false;
        // Uses the shared serializer settings from GFFSerializationSettings.
        JsonSerializer serializer = JsonSerializer.Create(GFFSerializationSettings.Instance.DefaultSerializerSettings);
        // With Replace, collections and objects in the JSON replace the ones this instance already
        // holds. Otherwise Populate would reuse them, and lists created in the field declarations
        // would get the saved entries appended.
        serializer.ObjectCreationHandling = ObjectCreationHandling.Replace;
        using (StringReader reader = new StringReader(_serializedData))
        {
            // Populate writes into this same instance, so references that other code holds to this
            // GameData stay valid.
            serializer.Populate(reader, this);
        }
        return true;
    }

    #endregion
}
