using UnityEngine;

public partial class MultiChestsController
{
    public delegate void HandleChestOpened(ChestController _chest, RewardCollection _reward, int _keys);
    public delegate void HandleMultiChestsClaimed(RewardsRegistry.SaveableRegistry _rewardsRegistry);
}
