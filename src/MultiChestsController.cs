/*
 * Runs a multi-chest reward screen. InitializeRandomRewards builds the reward pool for a match,
 * and SetChests then routes each chest click to GetNextChestReward, which spends one key per
 * chest. Match rewards are handed out in order first, and after that weighted picks come from the
 * pending pool. Each reward given is registered in combatRewards and stored as pending.
 * TryToClaimRewards then claims them and returns item reductions held by undrawn pending rewards.
 * AddKeys caps keys so that available plus used keys stay within the chest count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class MultiChestsController : MonoBehaviour
{
    public event HandleChestOpened OnChestOpened;
    public event HandleMultiChestsClaimed OnChestsClaimed;

    /// <summary>
    /// Set to initialKeys (plus one for VIP) on initialization and lowered by one for each chest
    /// opened.
    /// </summary>
    public int AvailableKeys { get; private set; }
    public bool VIPKeyAdded { get; private set; }

    public int UsedKeys
    {
        get
        {
            return usedKeys;
        }
        set
        {
            usedKeys = value;
        }
    }

    public RewardsRegistry combatRewards { get; private set; }

    void Start()
    {
        GameFSM.SceneExit += OnSceneExit;
    }
    private void OnDestroy()
    {
        GameFSM.SceneExit -= OnSceneExit;
    }
    void OnSceneExit()
    {
        // Drops the chest references and the count when the scene ends, so a later screen starts
        // empty.
        chests = null;
        chestCount = 0;
    }

    public void SetChests(ChestController[] _chests)
    {
        chests = _chests;

        foreach (ChestController chest in chests)
        {
            chest.OnChestCkicled += HandleOnChestClicked;
        }
    }

    public void InitializeRandomRewards(int _lootMetalevel, RandomReward _customStartTable, RewardsRegistry _fixedRewards, RandomReward[] _randomRewards, int _chestCount)
    {
        chestCount = _chestCount;
        usedKeys = 0;

        // Chests are cleared here, so SetChests must be called after this method.
        chests = null;

        lootMetalevel = _lootMetalevel;

        combatRewards = new RewardsRegistry();

        matchRewards.Clear();
        pendingRewards.Clear();
        allRewards.Clear();
        
        combatRewards.Merge(_fixedRewards);

        if (_randomRewards != null)
        {
            for (int i = 0; i < _randomRewards.Length; i++)
            {
                // A null result is skipped, so matchRewards can hold fewer entries than there are
                // random tables.
                RewardCollectionMonobehavior reward = _randomRewards[i].GetReward(_lootMetalevel);

                if (reward != null)
                {
                    matchRewards.Add(reward);
                    allRewards.Add(reward);
                }
            }
        }

        // The custom table is used only when its table is non-null; otherwise the serialized
        // default table is used.
        RandomReward startTable = _customStartTable.table != null ? _customStartTable : this.startTable;

        // Fills the pending pool up to chestCount, retrying null draws via i--. For example, 6
        // chests and 2 match rewards give 4 pending rewards, and 0 if match rewards already reach
        // the count.
        for (int i = matchRewards.Count; i < chestCount; i++)
        {
            RewardCollectionMonobehavior reward = startTable.GetReward(_lootMetalevel);

            if (reward != null)
            {
                pendingRewards.Add(reward);
                allRewards.Add(reward);
            }
            else
            {
                i--;
            }
        }

        // This path bypasses AddKeys, so the VIP key is not capped by the chest count.
        AvailableKeys = initialKeys;

        if (GameFSM.gameData.GetImVIP(false))
        {
            AvailableKeys += 1;
            VIPKeyAdded = true;
        }
    }

    public void TryToClaimRewards(bool _logEvents = true)
    {
        if (OnChestsClaimed != null)
        {
            var reg = new RewardsRegistry.SaveableRegistry(combatRewards); //Do not pass runtime reference. This object will get modified afterwards.
            OnChestsClaimed(reg);
        }

        combatRewards.TryToClaimAllRewards("Combat Reward");

        string[] rewardErrors = combatRewards.CheckApplyRewardErrors();

        // If any reward failed to apply, the registry is kept as pending rewards; otherwise it is
        // removed from game data.
        if (rewardErrors != null && rewardErrors.Length > 0)
            combatRewards.StoreInPendingRewards();
        else
            GameFSM.gameData.RemoveRewardsReigstry(combatRewards);

        //Remove reward reduction
        for (int i = 0; i < pendingRewards.Count; i++)
        {
            // Drawn rewards were removed from pendingRewards, so only undrawn ones have their
            // chosen-item reductions returned here.
            RewardCollectionMonobehavior reward = pendingRewards[i];

            foreach (KeyValuePair<string, Dictionary<string, int>> category in reward.reductionRegistry)
            {
                foreach (KeyValuePair<string, int> reduction in category.Value)
                {
                    GameFSM.gameData.RemoveItemChosen(category.Key, reduction.Key, reduction.Value);
                }
            }
        }

        if (_logEvents)
            EventTracker.Instance.MultiChestClosed(usedKeys, videoWatched, allRewards, CombatManager.Instance.MatchSnapshot, combatRewards);
    }

    public RewardCollection GetNextChestReward()
    {
        RewardCollection nextReward = null;

        if (AvailableKeys > 0)
        {
            // Keys with index below matchRewards.Count take match rewards in order, indexed by
            // usedKeys.
            if (usedKeys < matchRewards.Count) //Firts use the combat rewards
            {
                if (usedKeys < matchRewards.Count)
                    nextReward = matchRewards[usedKeys].reward; //No hay garantía de que esté dando siempre la recompensa correcta, asi que uso la variable usedKeys para saber si va procesando la primera, segunda, etc.
                else
                    nextReward = startTable.GetReward(lootMetalevel).reward;
            }
            else
            {
                // Weighted draw keyed by the key index, using weights aligned one-to-one with
                // pendingRewards. An index past the pool falls back to a fresh startTable roll
                // that leaves the pool unchanged.
                int rewardWeightIndex = DRAVOLIN.Singleton<DRAVOLIN.DependentRandom>.instance.WhatProcked(string.Format("Multichest_{0}", usedKeys), GetRarityWeights());

                if (rewardWeightIndex < pendingRewards.Count)
                {
                    nextReward = pendingRewards[rewardWeightIndex].reward;
                    pendingRewards.RemoveAt(rewardWeightIndex);
                }
                else
                {
                    nextReward = startTable.GetReward(lootMetalevel).reward;
                }
            }

            // A null reward still consumes a key below.
            if (nextReward != null)
            { 
                combatRewards.RegisterReward(nextReward);
				combatRewards.StoreInPendingRewards(); //Los combatRewards terminan como pending, así que desde aquí viene mejor.
            }
            
            usedKeys++;
            AvailableKeys -= 1;
        }
        else
        {
            // With no keys, an error is shown, null is returned and no state changes.
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("BUY_MORE_KEYS_ERROR"), true);
        }

        return nextReward;
    }

    void HandleOnChestClicked(ChestController _chest)
    {
        RewardCollection reward = GetNextChestReward();

        if (reward != null)
        {
            _chest.Open();

            // The caller's event fires only after the chest's open completes, and it reports the
            // key count at that moment.
            _chest.OnChestOpened += (_chest1) =>
            {
                if (OnChestOpened != null)
                    OnChestOpened(_chest, reward, AvailableKeys);
            };
        }
    }

    public List<RewardCollectionMonobehavior> GetRewards()
    {
        var ret = new List<RewardCollectionMonobehavior>();
        ret.AddRange(matchRewards);
        ret.AddRange(pendingRewards);

        return ret;
    }

    public void AddKeysPack(bool _video, bool _purchased)
    {
        // A pack always adds initialKeys, and videoWatched stays true once set.
        AddKeys(initialKeys);

        if (!videoWatched)
        {
            videoWatched = _video;
        }
    }

    public bool AddKeys(int _quantity)
    {
        bool ret;

        int surplus = AvailableKeys + _quantity;


        // Example: 6 chests, 2 used, 1 available, adding 5 gives a surplus of 6. That is 8 > 6, so
        // extra = 2, AvailableKeys becomes 4 and the call returns false.
        if (surplus + UsedKeys <= chestCount)
        {
            AvailableKeys = surplus;
            ret = true;
        }
        else
        {
            int extra = surplus + UsedKeys - chestCount;
            AvailableKeys = surplus - extra;
            ret = false;
        }

        return ret;
    }

    public bool ThereAreMoreChests()
    {
        // Depends only on keys used, not on keys still available.
        bool ret = usedKeys < chestCount;
        return ret;
    }

    private float[] GetRarityWeights()
    {
        float[] rarityWeights = new float[pendingRewards.Count];

        for (int i = 0; i < pendingRewards.Count; i++)
        {
            RewardCollectionMonobehavior weight = pendingRewards[i];

            var rarityAndKeys = rewardsRarityWeights.GetRarityAndKeys(weight.reward.rarity);

            // The row is chosen by the reward's rarity and the entry by the current key index; for
            // example, the third chest (usedKeys 2) reads entry 2.
            rarityWeights[i] = rarityAndKeys.usedKeys[usedKeys];
        }

        return rarityWeights;
    }

    public void ToggleCanOpenChests(bool _toggle)
    {
        // Requires SetChests to have run since the last initialization or scene exit.
        for (int i = 0; i < chests.Length; i++)
        {
            ChestController chest = chests[i];
            chest.ToggleCanBeOpened(_toggle);
        }
    }
}
