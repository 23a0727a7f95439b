/*
 * Serializable reward entry that pairs a RewardSO type with a quantity and rarity. A claimed flag
 * makes each instance apply at most once. ApplyReward sends resources that have a source transform
 * to the particle-effect path and all other rewards to the reward type. LoadAndIni builds the
 * reward type from a resource path. The reward type is excluded from JSON, so an entry read from
 * JSON has none until LoadAndIni sets it.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

[Serializable]
public partial class RewardCollection
{
    [JsonIgnore] public RewardSO rewardType;
    public int quantity;
    public Rarity rarity;

    /// <summary>
    /// This field is private and unmarked, so neither Unity nor Json.NET serializes it by default,
    /// and a serialized copy comes back unclaimed.
    /// </summary>
    private bool alreadyClaimed;

    public void ApplyReward(string _context, bool _isSavings = false, Transform _source = null)
    {
        if (alreadyClaimed)
            return;

        if (_source != null && rewardType is ResourceReward)
        {
            var resourceReward = rewardType as ResourceReward;
            resourceReward.ApplyRewardWithParticleEffects(this, _source, _context, _isSavings);
        }
        else
        {
            rewardType.ApplyReward(this, _context, _isSavings);
        }

        // The flag is set only after the apply call returns, so an exception leaves the reward
        // claimable.
        alreadyClaimed = true;
    }

    public string CanApplyReward(bool _force = false)
    {
        // Returns null once the reward is claimed; otherwise the reward type decides.
        return alreadyClaimed ? null : rewardType.CanApplyReward(this, _force);
    }

    public bool StoreRewardIfErrorExist()
    {
        if (alreadyClaimed) return false;
        return rewardType.StoreAsPendingIfErrorExist();
    }

    public void MergeReward(RewardCollection _reward)
    {
        // Merging requires the very same RewardSO instance. Instances that LoadAndIni creates for
        // equipables and consumables are new each time, so two of those never merge.
        if (_reward.rewardType != rewardType)
            return;

        quantity += _reward.quantity;

        // Keeps the greater rarity by enum order.
        rarity = _reward.rarity <= rarity ? rarity : _reward.rarity;
    }

    public RewardCollection LoadAndIni(Type _type, string _path)
    {
        if (_type == typeof(EquipableReward))
        {
            var equipablePrefab = Resources.Load<EquipableItemPrefab>(_path);

            // Each call creates a fresh reward instance that wraps the loaded prefab.
            var equipableReward = ScriptableObject.CreateInstance<EquipableReward>();
            equipableReward.itemPrefab = equipablePrefab;
            rewardType = equipableReward;
        }
        else if (_type == typeof(ConsumableReward))
        {
            var itemPrefab = Resources.Load<ConsumableItemPrefab>(_path);

            var consumableReward = ScriptableObject.CreateInstance<ConsumableReward>();
            consumableReward.itemPrefab = itemPrefab;
            rewardType = consumableReward;
        }
        else
        {
            rewardType = Resources.Load<RewardSO>(_path);
        }

        // Returns this, so a new entry can be built and loaded in one expression.
        return this;
    }

    public bool IsAlreadyClaimed()
    {
        return alreadyClaimed;
    }

    public override string ToString()
    {
        return $"[Reward] Type:{rewardType.name} Quantity:{quantity} Rarity:{rarity} Claimed:{ alreadyClaimed}";
    }

    [Serializable]
    public class FixedRewardArray
    {
        public RewardCollection[] array;
    }
}
