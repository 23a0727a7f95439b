using System;
using System.Collections.Generic;
using UnityEngine;

public partial class RewardsRegistry
{
    /// <summary>
    /// Rewards grouped first by the runtime type of their RewardSO, then by the RewardSO asset
    /// itself, so each asset has exactly one merged collection.
    /// </summary>
    public Dictionary<Type, Dictionary<RewardSO, RewardCollection>> rewards = new Dictionary<Type, Dictionary<RewardSO, RewardCollection>>();
    string id;
    public string Id
    {
        get { return id; }
        private set { id = value; }
    }

    public string analitycsId;
    public bool sendAnalitycs;
    public bool isViewed;
    public bool isAGift = false;
    public bool isPayment = false;
    public string msg;
    public string chestPath;

    public bool rewardExist = false;

    /// <summary>
    /// How many times each reward has been registered, grouped by the reward's type.
    /// </summary>
    Dictionary<Type, Dictionary<RewardSO, int>> rewardsStats = new Dictionary<Type, Dictionary<RewardSO, int>>();


    /// <summary>
    /// Add the value of the reward in the given dictionary, according to the reward's generic type.
    /// </summary>
    public void RegisterReward(RewardCollection _reward)
    {
        // Zero or negative quantities are dropped, so they neither create entries nor bump the
        // registration count.
        if (_reward.quantity <= 0) return;

        // The key is the concrete runtime type, not RewardSO, so lookups by a base class will not
        // find subclass rewards.
        if (!rewards.ContainsKey(_reward.rewardType.GetType()))
        {
            rewards.Add(_reward.rewardType.GetType(), new Dictionary<RewardSO, RewardCollection>());
            rewardsStats.Add(_reward.rewardType.GetType(), new Dictionary<RewardSO, int>());
        }

        if (!rewards[_reward.rewardType.GetType()].ContainsKey(_reward.rewardType))
        {
            // A fresh collection is created here and the incoming one is merged into it, so the
            // caller's collection is never stored in the registry. Only the first registration's
            // rarity is copied.
            RewardCollection temp = new RewardCollection(_reward.rewardType);
            temp.rarity = _reward.rarity;
            rewards[_reward.rewardType.GetType()].Add(_reward.rewardType, temp);
            rewardsStats[_reward.rewardType.GetType()].Add(_reward.rewardType, 0);
        }

        rewards[_reward.rewardType.GetType()][_reward.rewardType].MergeReward(_reward);
        // Counts registrations, not quantity: registering 5 coins and then 3 coins gives a merged
        // quantity of 8 but a count of 2.
        rewardsStats[_reward.rewardType.GetType()][_reward.rewardType] = rewardsStats[_reward.rewardType.GetType()][_reward.rewardType] + 1;
    }


    /// <summary>
    /// Gets the registered reward. And it fails if it doesnt exist!
    /// </summary>
    /// <returns>The registered reward.</returns>
    public Dictionary<T, RewardCollection> GetRegisteredRewardIfExist<T>() where T : RewardSO
    {
        // Returns null rather than an empty dictionary when nothing of type T was registered.
        // Callers must check for null.
        Type typeToSearch = typeof(T);
        Dictionary<T, RewardCollection> typedReward = null;
        if (rewards.ContainsKey(typeToSearch))
        {
            typedReward = new Dictionary<T, RewardCollection>(rewards[typeToSearch].Count);
            foreach (var item in rewards[typeToSearch])
            {
                // The cast holds because the outer key is the exact runtime type of every inner
                // key, and T is that same type.
                typedReward.Add((T)item.Key, item.Value);
            }
        }

        return typedReward;
    }

    /// <summary>
    /// Gets the registered counter reward. And it fails if it doesnt exist!
    /// </summary>
    /// <returns>The registered reward counter.</returns>
    public Dictionary<T, int> GetRegisteredRewardCountIfExist<T>() where T : RewardSO
    {
        Type typeToSearch = typeof(T);
        // Returns null when nothing of type T was registered, just like
        // GetRegisteredRewardIfExist.
        Dictionary<T, int> typedReward = null;
        if (rewardsStats.ContainsKey(typeToSearch))
        {
            typedReward = new Dictionary<T, int>(rewardsStats[typeToSearch].Count);
            foreach (var item in rewardsStats[typeToSearch])
            {
                typedReward.Add((T)item.Key, item.Value);
            }
        }

        return typedReward;
    }



    /// <summary>
    /// Returns every registered reward, the rarest first.
    /// </summary>
    public List<RewardCollection> GetAllRewardsInOrder()
    {
        List<RewardCollection> allRewards = new List<RewardCollection>();

        foreach (var rewardType in rewards)
        {
            foreach (var reward in rewardType.Value)
            {
                allRewards.Add(reward.Value);
            }
        }

        // Sort the list of rewards by rarity
        for (int i = 0; i < allRewards.Count; ++i)
        {
            for (int j = i + 1; j < allRewards.Count; ++j)
            {
                RewardCollection a = allRewards[i];
                RewardCollection b = allRewards[j];
                if (b.rarity != Rarity.NONE && b.rarity > a.rarity)
                {
                    RewardCollection temp = a;
                    allRewards[i] = allRewards[j];
                    allRewards[j] = temp;
                }
            }
        }

        return allRewards;
    }


    /// <summary>
    /// Registers static rewards in the given registry.
    /// </summary>
    public void RegisterFixedRewardsHelper (RewardCollection[] _fixedRewards)
    {
        foreach (RewardCollection fixedReward in _fixedRewards)
        {
            // Null slots in the array are skipped, but a null array itself is not guarded here.
            if (fixedReward == null) continue;

            RegisterReward(fixedReward);
        }
    }

    /// <summary>
    /// Registers random rewards in the given registry using the meta level.
    /// </summary>
    public void RegisterRandomRewardsHelper (RandomReward[] _randomRewards, int _lootMetaLevel)
    {
        // A null array is treated as no random rewards.
        if (_randomRewards == null) return;

        foreach (RandomReward randomReward in _randomRewards)
        {
            RewardCollectionMonobehavior typedReward = randomReward.GetReward(_lootMetaLevel, RandomItemOptions.DEFAULT, null, null, true);
            // GetReward may return null, for example when nothing drops at this meta level, and
            // that entry then adds nothing.
            if (typedReward != null)
            {
                RewardCollection rewardColl = typedReward.reward;
                RegisterReward(rewardColl);
            }
        }
    }

    public bool HasRewards ()
    {
        // True as soon as any reward type is present. Rewards with a quantity of zero never create
        // a type, so they do not count.
        return rewards.Count > 0;
    }

    /// <summary>
    /// Checks every reward and collects the errors of those that can't be applied nor stored.
    /// </summary>
    /// <returns>The apply reward errors.</returns>
    public string[] CheckApplyRewardErrors ()
    {
        List<string> returnErrors = new List<string>();

        // Space reservation is switched on for the whole check, so several rewards compete for the
        // same inventory room as if applied together. It is switched off again afterwards. An
        // exception inside the loop would leave it on.
        EquipableReward.ToggleReserveSpaceWhenCanApplyReward(true);
        ConsumableReward.ToggleReserveSpaceWhenCanApplyReward(true);
        foreach (RewardCollection rewardCollection in GetAllRewardsInOrder())
        {
            string err = rewardCollection.CanApplyReward(false);
            // A reward that cannot be applied but can be stored for later is not reported as an
            // error.
            if (!string.IsNullOrEmpty(err) && !rewardCollection.StoreRewardIfErrorExist())
            {
                returnErrors.Add(err);
            }
        }

        EquipableReward.ToggleReserveSpaceWhenCanApplyReward(false);
        ConsumableReward.ToggleReserveSpaceWhenCanApplyReward(false);

        // Null, not an empty array, means no errors.
        return returnErrors.Count > 0 ? returnErrors.ToArray() : null;
    }


    /// <summary>
    /// Apply all rewards and register errors if any.
    /// </summary>
    /// <param name="_context">_context.</param>
    /// <param name="_source">Transform where the aperance of the reward is to be. Only relevant for Prefab rewards.</param>
    public RewardsRegistry TryToClaimAllRewards(string _context, bool _force = true, Transform _source = null)
    {
        // The returned registry holds only the rewards that failed to apply and could be stored.
        // It copies the flags, message and chest path, but not Id or the analytics fields.
        RewardsRegistry notAppliedRewards = new RewardsRegistry();
        notAppliedRewards.isAGift = this.isAGift;
        notAppliedRewards.isPayment = isPayment;
        notAppliedRewards.msg = this.msg;
        notAppliedRewards.chestPath = chestPath;

        // Rewards are applied rarest first, in the order from GetAllRewardsInOrder.
        List<RewardCollection> allRewards = GetAllRewardsInOrder();
        for (int i = 0; i < allRewards.Count; ++i)
        {
            RewardCollection rewardCollection = allRewards[i];

            string err = rewardCollection.CanApplyReward(_force);

            if (string.IsNullOrEmpty(err))
            {
                rewardCollection.ApplyReward(_context, isPayment, _source);
            }
            else
            {
                // A reward that fails and cannot be stored is dropped: it is neither applied nor
                // returned.
                if (rewardCollection.StoreRewardIfErrorExist())
                {
                    notAppliedRewards.RegisterReward(rewardCollection);
                }
            }
        }

        return notAppliedRewards;
    }

    public void Merge (RewardsRegistry _other)
    {
        if (_other == null) return;

        foreach (var kItem in _other.rewards)
        {
            foreach (var vItem in kItem.Value)
            {
                RegisterReward(vItem.Value);
                Type vType = vItem.Value.rewardType.GetType();
                // RegisterReward already added 1 to the count, so adding the other registry's
                // count minus 1 makes the totals sum. For example, a local count of 2 and another
                // count of 3 gives 2 + 1 + (3 - 1) = 6.
                rewardsStats[vType][vItem.Value.rewardType] = rewardsStats[vType][vItem.Value.rewardType] +(_other.rewardsStats[vType][vItem.Value.rewardType] - 1);
            }
        }
    }

    /// <summary>
    /// With _ignoreQuantities true this counts distinct reward assets. Otherwise it sums the
    /// registration counts, not the reward quantities.
    /// </summary>
    public int GetTotalNumberOfRewards (bool _ignoreQuantities)
    {
        int counter = 0;

        foreach (var item in rewardsStats)
        {
            foreach (var vItem in item.Value)
            {
                if (_ignoreQuantities)
                {
                    counter++;
                }
                else
                {
                    counter += vItem.Value;
                }
            }
        }

        return counter;
    }

    public int GetNumberOfRewards(RewardSO _reward)
    {
        int counter = 0;

        // Returns 0 for an asset that was never registered.
        if (rewardsStats.ContainsKey(_reward.GetType()))
        {
            var vItem = rewardsStats[_reward.GetType()];

            if (vItem.ContainsKey(_reward))
            {
                counter = vItem[_reward];
            }
        }

        return counter;
    }
    
    public int GetNumberOfHardCoinsAndRemoveFromReward()
    {
        int hardCoinAmount = 0;
        bool hardCoinFound = false;

        foreach (var item in rewards)
        {
            foreach (var reward in item.Value)
            {
                // Matches on the asset name "Hard Reward". Only the first match is read, and its
                // quantity is returned.
                if (reward.Value.rewardType.name.ToString() == "Hard Reward")
                {
                    // This removes only this entry and its count, and the type group once it is empty.
                    // The loops exit right after, so the dictionary is not enumerated again once it has changed.
                    item.Value.Remove(reward.Key);
                    rewardsStats[item.Key].Remove(reward.Key);
                    if (item.Value.Count == 0)
                    {
                        rewards.Remove(item.Key);
                        rewardsStats.Remove(item.Key);
                    }
                    hardCoinAmount = reward.Value.quantity;
                    hardCoinFound = true;
                    break;
                }
            }
            if(hardCoinFound)
            {
                break;
            }
        }
        return hardCoinAmount;
    }

    public void StoreInPendingRewards()
    {
        // The game is saved straight after storing, so the pending reward persists.
        GameFSM.gameData.StorePendingReward(this);
        SaveGameManager.Instance.SaveGame();
    }

    public override string ToString ()
    {
        string pre = string.Format("[RewardsRegistry: Id={0}]", Id);
        foreach (var item in rewardsStats)
        {
            int totalCount = 0;
            foreach (var vItem in item.Value)
            {
                totalCount += vItem.Value;
            }
        }

        return pre;
    }


    /// <summary>
    /// Serializable snapshot of a registry. Each reward asset is stored by its resource path, not
    /// by reference.
    /// </summary>
    public partial class SaveableRegistry
    {
        public string id;
        public string analitycsId;
        public bool sendAnalitycs;
        public bool isViewed;
        public bool isPayment;
        public bool isAGift = false;
        public string msg;
        public string chestPath;
        /// <summary>
        /// This dictionary is useful to save and restore the registry.
        /// First we store the object type: e.g. MyRewardInventory
        /// Then, we store the SO path.
        /// Then, there is the RewardCollection itself.
        /// </summary>
        public Dictionary<System.Type, Dictionary<string, RewardCollection>> saveableRewards;

        public RewardsRegistry LoadRegistry ()
        {
            RewardsRegistry restoredReg = new RewardsRegistry();
            restoredReg.id = id;
            restoredReg.msg = msg;
            restoredReg.isAGift = isAGift;
            restoredReg.chestPath = chestPath;
            restoredReg.analitycsId = analitycsId;
            restoredReg.sendAnalitycs = sendAnalitycs;
            restoredReg.isViewed = isViewed;
            restoredReg.isPayment = isPayment;

            // THE HEADER IS THE OBJECT CLASS
            // THE KEY IS THE SCRIPTABLE OBJECT
            foreach (var saveableReg in saveableRewards)
            {
                foreach (var saveableCollItem in saveableReg.Value)
                {
                    string rewardResourcePath = saveableCollItem.Key;
                    // LoadAndIni rebuilds the collection from the stored type and resource path.
                    RewardCollection rewardColl = saveableCollItem.Value.LoadAndIni(saveableReg.Key, rewardResourcePath);
                    // If the asset is not found, that reward is skipped instead of failing the
                    // whole load.
                    if (rewardColl.rewardType == null)
                    {
                        // Couldnt load the desired asset from the resources folder
                        continue;
                    }
                    // Registering again rebuilds the counts, so each restored asset gets a count
                    // of 1 whatever its count was before saving.
                    restoredReg.RegisterReward(rewardColl);
                }
            }


            return restoredReg;
        }

        public bool HasRewards ()
        {
            // A null dictionary means nothing was saved.
            return saveableRewards != null && saveableRewards.Count > 0;
        }
    }
}
