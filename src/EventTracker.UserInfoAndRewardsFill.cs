/*
 * Builds the parameters of analytics events for the DeltaDNA SDK. It attaches a snapshot of the
 * player's state to a GameEvent: progress, mission counts, live event, clan war, connection and
 * currency balances. It also packs reward registries and chest contents into DeltaDNA Product
 * values. The public FillRewards overload creates the event, adds the reward block first and the
 * user snapshot second, then passes the result to a DDNADesignEvent. The helpers read shared game
 * state from GameFSM, CombatManager, FighterManager and ClanWarsManager. GetFighterPowerAverage
 * also stores its result in the averageFightersPower field.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;
using DeltaDNA;

public partial class EventTracker : MonoBehaviour
{
    #region Protected members
    /// <summary>
    /// Fill the Logged User Data which will shared in all the event tracked
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FillUserInfo(ref GameEvent _GameEvent) {
        // Until the tracker is initialized, no user or balance parameters are added at all, so an
        // event built by FillRewards carries only its reward block.
        if (!this.initialized) {
            return;
        }

        // The GetLevel() value is reported as userXP, while userLevel comes from the Headquarters
        // building level read below.
        int lxp = GameFSM.userSaveGame.user.GetLevel();

        // Only the first Headquarters level is used; a null or empty array leaves userLevel at 0.
        int[] levels = GameFSM.gameData.GetBuildingLevels("Headquarters");
        int llevel = 0;
        if (levels != null && levels.Length > 0) {
            llevel = levels[0];
        }
        // User info
        _GameEvent.AddParam("canBuild", CanBuild());
        _GameEvent.AddParam("canCombat", CanCombat());
        _GameEvent.AddParam("userLevel", llevel);
        _GameEvent.AddParam("userXP", lxp);
        _GameEvent.AddParam("userFame", GameFSM.userSaveGame.GetUserInfo().GetFame());
        _GameEvent.AddParam("numBuilding", GameFSM.gameData.buildings.Count);
        _GameEvent.AddParam("numGladiator", GameFSM.gameData.fighters.Count);
        // A null or empty id is replaced by the fixed text "none_multiplayerId", so the key is
        // present on every filled event.
        var lUserSafeId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);
        if (!string.IsNullOrEmpty(lUserSafeId)) _GameEvent.AddParam("userMultiplayerID", lUserSafeId);
        else _GameEvent.AddParam("userMultiplayerID", "none_multiplayerId");

        _GameEvent.AddParam("clientVersion", GameFSM.Instance.gameVersion);

        _GameEvent.AddParam("userPowerAverage", GetFighterPowerAverage(true));
        _GameEvent.AddParam("userDivision", GameFSM.userSaveGame.GetUserInfo().GetDivision());
        _GameEvent.AddParam("userLocation", GetUserLocation());
        _GameEvent.AddParam("storyMissionsAvailable", StoryMissionsInNormalDifficulty());
        _GameEvent.AddParam("userCampaignProgress", GetMissionPlayedCount());

        // The list is fetched once and then scanned three more times: once for the total and once
        // per difficulty. NORMAL is reported under the "Easy" key. A mission of any other
        // difficulty counts toward the total only.
        var randomMissions = RandomMissionsAvailable();
        _GameEvent.AddParam("randomMissionsAvailable", randomMissions.Count);
        _GameEvent.AddParam("randomEasyAvailable", GetChallengeNumberByDifficulty(randomMissions, MatchDifficulties.NORMAL));
        _GameEvent.AddParam("randomHardAvailable", GetChallengeNumberByDifficulty(randomMissions, MatchDifficulties.HARD));
        _GameEvent.AddParam("randomEpicAvailable", GetChallengeNumberByDifficulty(randomMissions, MatchDifficulties.EPIC));

        #region WarIdTracking
        // A null or empty war id becomes "NONE"; otherwise the id is fetched again from the
        // manager for the parameter value.
        string warId = ClanWarsManager.Instance.GetClanWarsId();
        #endregion

        // WarId 
        if (string.IsNullOrEmpty(warId))
            _GameEvent.AddParam("warID", "NONE");
        else
            _GameEvent.AddParam("warID", ClanWarsManager.Instance.GetClanWarsId());


        //LiveEventId tracking
        if (LiveEventManager.Instance != null && LiveEventManager.Instance.ThereIsALiveEvent()) {
            // The live event branch runs only when the manager exists and reports an event. If
            // currentEvent is still null, the same "NONE" id and status are sent as when there is
            // no event, and the name, roulette and combat keys are left out.
            SerializableLiveEvent liveEvent = LiveEventManager.Instance.currentEvent;

            if (liveEvent != null) {
                string lEventStatus = GetLiveEventStatus();
                string lEventId = liveEvent.GetId();

                _GameEvent.AddParam("liveEventId", lEventId);
                _GameEvent.AddParam("liveEventStatus", lEventStatus);

                // The event name is sent in both branches; only the roulette type differs: the
                // event's tag when a carnival is present, otherwise "NONE".
                if (liveEvent.ThereIsACanival()) {
                    _GameEvent.AddParam("liveEventName", liveEvent.GetTitleKey());
                    _GameEvent.AddParam("liveEventRouletteType", liveEvent.GetTag());
                } else {
                    _GameEvent.AddParam("liveEventName", liveEvent.GetTitleKey());
                    _GameEvent.AddParam("liveEventRouletteType", "NONE");
                }

                if (liveEvent.ThereIsLiveMathes()) {
                    // A matches type other than FIXED or RANDOM adds no liveEventCombatType key at
                    // all.
                    if (liveEvent.GetLiveMatches().GetMatchesType() == LiveMatchesType.FIXED)
                        _GameEvent.AddParam("liveEventCombatType", "FIXED");
                    else if (liveEvent.GetLiveMatches().GetMatchesType() == LiveMatchesType.RANDOM)
                        _GameEvent.AddParam("liveEventCombatType", "RANDOM");
                } else _GameEvent.AddParam("liveEventCombatType", "NONE");
            } else {
                _GameEvent.AddParam("liveEventId", "NONE");
                _GameEvent.AddParam("liveEventStatus", "NONE");
            }
        } else {
            _GameEvent.AddParam("liveEventId", "NONE");
            _GameEvent.AddParam("liveEventStatus", "NONE");
        }

        // Without a current clan the id is sent as an empty string, not as "NONE".
        string teamId = string.Empty;
        if (Clan.Current != null) teamId = Clan.Current.teamId;
        _GameEvent.AddParam("userClanID", teamId);

        // userScore stays 0 while the war state is None. rivalScore is added only during a war,
        // and rivalClanID only when an enemy team is also set.
        int lUserScore = 0;
        _GameEvent.AddParam("warState", ClanWarsManager.Instance.ClanWarState.ToString());

        if (ClanWarsManager.Instance.ClanWarState != ClanWarState.None) {
            _GameEvent.AddParam("rivalScore", ClanWarsManager.Instance.EnemyTeamScore);
            lUserScore = ClanWarsManager.Instance.MyTeamScore;

            if (ClanWarsManager.Instance.EnemyTeam != null) {
                _GameEvent.AddParam("rivalClanID", ClanWarsManager.Instance.EnemyTeam.teamId);
            }
        }

        _GameEvent.AddParam("userScore", lUserScore);
        //variable to track connection state
        _GameEvent.AddParam("connectionState", GetConnectionStatus());
        //variables to keep track of balance status of currencies
        FillResourceBalanceForDDNA(ref _GameEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetChallengeNumberByDifficulty(List<RandomMatchSnapshot> _list, MatchDifficulties _difficulty) {
        // Counts the entries whose difficulty equals the requested one; an empty list gives 0.
        int availableChallenges = 0;
        for (int i = 0; i < _list.Count; i++) {
            if (_list[i].difficulty == _difficulty) availableChallenges++;
        }

        return availableChallenges;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetFighterHealthAverage(bool _isPlayer) {
        // Averages the LifeModule percentage over the combat fighters of one side and scales the
        // result to a whole number from the fraction.
        AbstractFighter[] fighters = CombatManager.Instance.GetFighters(_isPlayer);

        float averageLife = 0;
        for (int i=0; i< fighters.Length; i++)
        {
            averageLife += fighters[i].GetComponent<LifeModule>().GetPercentage();
        }
        // For example, percentages 0.5 and 1.0 sum to 1.5, divide to 0.75 and return 75.
        averageLife /= fighters.Length;

        return Mathf.RoundToInt(averageLife * 100);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetFighterPowerAverage(bool _isPlayer) {
        // Averages the power of all fighters in game data, not the combat fighters, and keeps the
        // rounded result in averageFightersPower as well as returning it.
        float power = 0;
        List<FighterData> _fighters = GameFSM.gameData.fighters;

        for (int i = 0; i < _fighters.Count; i++) {
            power += _fighters[i].power;
        }
        // For example, powers 100, 150 and 155 sum to 405, divide to 135 and round to 135.
        power /= _fighters.Count;
        averageFightersPower = Mathf.RoundToInt(power);
        return averageFightersPower;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetFighterTrainingAvergae(bool _isPlayer) {
        // Each fighter's training is taken as a fraction of maxTraining before averaging. For
        // example, with maxTraining 10 and trainings 5 and 10, the sum is 0.5 + 1.0 = 1.5, the
        // average is 0.75 and the method returns 75.
        AbstractFighter[] fighters = CombatManager.Instance.GetFighters(_isPlayer);

        float averageTraining = 0;
        for (int i = 0; i < fighters.Length; i++) {
            // A fighter without data adds nothing to the running sum but still counts in the
            // divisor.
            if (fighters[i].HasData()) averageTraining += fighters[i].Data.training / (float)FighterManager.Instance.maxTraining;
        }

        averageTraining /= fighters.Length;

        return Mathf.RoundToInt(averageTraining * 100);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FillRewards(string _eventName, string _rewardName, RewardsRegistry _rewardsRegistry) {
        // The reward block is added before the user snapshot, so it is present even when
        // FillUserInfo returns early.
        GameEvent gameEvent = new GameEvent(_eventName);
        FillRewards(ref gameEvent, _rewardName, _rewardsRegistry);
        FillUserInfo(ref gameEvent);

        DDNADesignEvent devTrackEvt = new DDNADesignEvent(gameEvent);
    }

    /// <param name="_event">Current event used to track adding the rewards</param>
    /// <param name="_randomRewardsRegistry">Registry use to track random contents</param>
    /// <param name="_fixedRewardsRegistry">Registry use to track fixed contents; If it's null no tracked</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FillRewards(ref GameEvent _event, string _rewardName, RewardsRegistry _randomRewardsRegistry, RewardsRegistry _fixedRewardsRegistry = null) {

        #region currencies
        // A single Product collects every reward kind. Resources and orbs are read from both
        // registries; equipment, statues and consumables only from the random one. A null
        // dictionary from either registry is skipped.
        Product virtualGoods = new Product();

        Dictionary<ResourceReward, RewardCollection> resourceRewards = _randomRewardsRegistry.GetRegisteredRewardIfExist<ResourceReward>();
        if (resourceRewards != null) {
            foreach (KeyValuePair<ResourceReward, RewardCollection> pair in resourceRewards) {
                // The currency name is the resource type's text, and its DeltaDNA currency type
                // comes from GetDDNACurrencyType; the amount is the collected quantity.
                virtualGoods.AddVirtualCurrency(pair.Key.resourceType.ToString(), GetDDNACurrencyType(pair.Key.resourceType), pair.Value.quantity);
            }
        }

        if (_fixedRewardsRegistry != null) {
            Dictionary<ResourceReward, RewardCollection> resourceRewardsInFixed = _fixedRewardsRegistry.GetRegisteredRewardIfExist<ResourceReward>();
            if (resourceRewardsInFixed != null) {
                foreach (KeyValuePair<ResourceReward, RewardCollection> pair in resourceRewardsInFixed) {
                    virtualGoods.AddVirtualCurrency(pair.Key.resourceType.ToString(), GetDDNACurrencyType(pair.Key.resourceType), pair.Value.quantity);
                }
            }

        }

        Dictionary<OrbReward, RewardCollection> grindReward = _randomRewardsRegistry.GetRegisteredRewardIfExist<OrbReward>();
        if (grindReward != null) {
            foreach (KeyValuePair<OrbReward, RewardCollection> pair in grindReward) {
                // Orbs use the reward object's own ToString as the currency name and the fixed
                // type "GRIND".
                virtualGoods.AddVirtualCurrency(pair.Key.ToString(), "GRIND", pair.Value.quantity);
            }
        }

        if (_fixedRewardsRegistry != null) {
            Dictionary<OrbReward, RewardCollection> grindRewardInFixed = _fixedRewardsRegistry.GetRegisteredRewardIfExist<OrbReward>();
            if (grindRewardInFixed != null) {
                foreach (KeyValuePair<OrbReward, RewardCollection> pair in grindRewardInFixed) {
                    virtualGoods.AddVirtualCurrency(pair.Key.ToString(), "GRIND", pair.Value.quantity); ;
                }
            }
        }

        Dictionary<EquipableReward, RewardCollection> equipmentRewards = _randomRewardsRegistry.GetRegisteredRewardIfExist<EquipableReward>();
        if (equipmentRewards != null) {
            foreach (KeyValuePair<EquipableReward, RewardCollection> pair in equipmentRewards) {
                // Items are added with amount 1 for each registered entry, whatever quantity the
                // collection holds; the same holds for statues and consumables below.
                virtualGoods.AddItem(pair.Key.itemPrefab.name, pair.Key.itemPrefab.equipmentInfo.type.ToString(), 1);
            }
        }

        Dictionary<StatueSO, RewardCollection> statueRewards = _randomRewardsRegistry.GetRegisteredRewardIfExist<StatueSO>();
        if (statueRewards != null) {
            foreach (KeyValuePair<StatueSO, RewardCollection> pair in statueRewards)
            {
                virtualGoods.AddItem(pair.Key.name, "Statue", 1);
            }
        }

        Dictionary<ConsumableReward, RewardCollection> consumableRewards = _randomRewardsRegistry.GetRegisteredRewardIfExist<ConsumableReward>();
        if (consumableRewards != null)
        {
            foreach (KeyValuePair<ConsumableReward, RewardCollection> pair in consumableRewards)
            {
                virtualGoods.AddItem(pair.Key.name, "Consumable", 1);
            }
        }
        #endregion

        // The products are nested under a "reward" parameter together with the reward name, rather
        // than added at the top level of the event.
        _event.AddParam("reward", new Params().AddParam("rewardName", _rewardName)
                                             .AddParam("rewardProducts", virtualGoods));
    }

    #endregion


    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetAvailableFighters()
    {
        // A fighter counts only when it has no current task and its normalized health is strictly
        // above 0.75. At exactly 0.75 it is excluded.
        int availableFighters = 0;
        foreach (FighterData fighter in GameFSM.gameData.fighters)
        {
            var fighterTask = FighterManager.Instance.GetFighterCurrentTask(fighter);
            if (fighterTask == TaskTypes.NONE && fighter.normalizedHealth > 0.75f)
            {
                availableFighters++;
            }
        }
        return availableFighters;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FillFighterSkills(GameEvent _event, int _i, bool _isPlayer, FighterData _fighterData)
    {
        if (_fighterData == null) { return; }
        // Keys take the form prefix + index + kind + position. For example, the first active skill
        // of player 2 gives "player2ActiveSkill1Level" and "player2ActiveSkill1Name".
        string managerString = _isPlayer ? string.Format("player{0}", _i) : string.Format("enemy{0}", _i);
        int skillIndex = 1;
        // Skill positions start at 1 and follow the dictionary's enumeration order. The value is
        // sent as the level and the key as the name.
        foreach (var pair in _fighterData.activeSkills)
        {
            string skillName = string.Format("{0}ActiveSkill{1}", managerString, skillIndex);
            _event.AddParam(skillName + "Level", pair.Value);
            _event.AddParam(skillName + "Name", pair.Key);
            skillIndex++;
        }
        // Passive skills restart numbering at 1, so active and passive keys are told apart only by
        // the ActiveSkill/PassiveSkill text.
        skillIndex = 1;
        foreach (var pair in _fighterData.passiveSkills)
        {
            string skillName = string.Format("{0}PassiveSkill{1}", managerString, skillIndex); 
            _event.AddParam(skillName + "Level", pair.Value);
            _event.AddParam(skillName + "Name", pair.Key);
            skillIndex++;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetMissionIdFromMatchSnapshot(MatchSnapshot _matchSnapshot) {
        string missionId;
        // Every challenge match reports the single id "Random"; other matches use their own id.
        if (_matchSnapshot.type == MatchTypes.CHALLENGE)
            missionId = "Random";
        else
            missionId = _matchSnapshot.id;

        // Ids longer than 71 characters keep only their first 71. For example, an 80-character id
        // loses its last 9.
        if (missionId.Length > 71) missionId = missionId.Substring(0, 71);

        return missionId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FillOfferProductsReceived(ref GameEvent _event, ChestReward.ChestRewardInfo _content) {
        // Each chest entry becomes its own Product, and every one is added under the same
        // "productsReceived" key, in this order: hard coins, highlighted items, boosters,
        // consumables, equipables, forge stones and statues.
        Product virtualGoods;

        // Add fixed virtual goods to the old event
        var productFixed = new Product();

        // Hard coins are always added, even when the content holds zero of them.
        productFixed.AddVirtualCurrency(ResourceTypes.HARD_COIN.ToString() , "PREMIUM", _content.hardCoinsContent);
        _event.AddParam("productsReceived", productFixed);

        for (int i = 0; i < _content.highlightedItem.Count; i++) {
            ChestReward.ItemOrLootTable info = _content.highlightedItem[i];

            virtualGoods = new Product();

            // Add "highlighted data"
            virtualGoods.AddItem(info.itemOrPath, "Boosters", info.quantityOrRolls);
            _event.AddParam("productsReceived", virtualGoods);
        }

        // Add fixed virtual goods to the old event
        for (int i = 0; i < _content.guaranteeBoosters.Count; i++) {
            ChestReward.ItemOrLootTable info = _content.guaranteeBoosters[i];
            virtualGoods = new Product();

            virtualGoods.AddItem(info.itemOrPath, "Boosters", info.quantityOrRolls);
            _event.AddParam("productsReceived", virtualGoods);
        }

        for (int i = 0; i < _content.guaranteeConsumables.Count; i++)
        {
            ChestReward.ItemOrLootTable info = _content.guaranteeConsumables[i];
            virtualGoods = new Product();

            virtualGoods.AddItem(info.itemOrPath, "Consumables", info.quantityOrRolls);
            _event.AddParam("productsReceived", virtualGoods);
        }

        //add fixed equipables
        for (int i = 0; i < _content.guaranteeEquipable.Count; i++)
        {
            ChestReward.ItemOrLootTable info = _content.guaranteeEquipable[i];
            virtualGoods = new Product();

            virtualGoods.AddItem(info.itemOrPath, "Equipable", info.quantityOrRolls);
            _event.AddParam("productsReceived", virtualGoods);
        }

        // Add fixed forgestones
        for (int i = 0; i < _content.guaranteeForgeStone.Count; i++)
        {
            ChestReward.ItemOrLootTable info = _content.guaranteeForgeStone[i];
            virtualGoods = new Product();

            // Forge stones are sent as the currency "ForgeStone" of type "Resource", using only
            // the quantity; the entry's itemOrPath is not read.
            virtualGoods.AddVirtualCurrency("ForgeStone", "Resource", info.quantityOrRolls);
            _event.AddParam("productsReceived", virtualGoods);
        }

        for (int i = 0; i < _content.guaranteeStatues.Count; i++)
        {
            ChestReward.ItemOrLootTable info = _content.guaranteeStatues[i];
            virtualGoods = new Product();

            virtualGoods.AddItem(info.itemOrPath, "Statue", info.quantityOrRolls);
            _event.AddParam("productsReceived", virtualGoods);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetConnectionStatus() {

        string lStatus = string.Empty;
        // The internet checker decides first. When it reports a connection, only a carrier data
        // network maps to "3G" and any other reachability is sent as "WIFI". Otherwise the result
        // is "NO_CONNECTION".
        if (GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable) {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) lStatus = "3G";
            else lStatus = "WIFI";
        } else lStatus = ("NO_CONNECTION");

        return lStatus;
    }


}
