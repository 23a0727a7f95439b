using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tournament prize of three token kinds and hard coins, granted as one gift chest.
/// </summary>
[Serializable]
public class MultiplayerPrize
{
    public int m_goldTokens;
    public int m_silverTokens;
    public int m_woodTokens;
    public int m_hardCoins;

    /// <summary>
    /// When silent is true, the reward is stored as pending and no window opens. Otherwise the
    /// gifts window opens and the bars refresh.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void AwardPrize(bool silent = false)
    {
        // Initialise Chest Reward info
        ChestReward.ChestRewardInfo rewardInfo = new ChestReward.ChestRewardInfo();

        List<ChestReward.ResourceAndQuantity> tmp = new List<ChestReward.ResourceAndQuantity>();
        tmp.Clear();
            
        //Add resources to reward info
        AddResource(ref tmp, "Multiplayer Gold Token Reward", m_goldTokens, Rarity.R3);
        AddResource(ref tmp, "Multiplayer Silver Token Reward", m_silverTokens, Rarity.R3);
        AddResource(ref tmp, "Multiplayer Wood Token Reward", m_woodTokens, Rarity.R3);
        rewardInfo.hardCoinsContent = m_hardCoins;
        rewardInfo.guaranteeResources.Clear();
        // Replaces the list reference; the Clear above only empties the previous list.
        rewardInfo.guaranteeResources = tmp;

        // Generate Reward
        ChestRewardGenerator reward = new ChestRewardGenerator();
        RewardsRegistry registry = reward.GenerateReward(rewardInfo, GameFSM.gameData.GetFightersTweakedMetalevel(), string.Empty, false, true);
        registry.isAGift = true;
        // create an id so that does not use the default one and we don't get duplicate
        registry.sendAnalitycs = true;
        // A fixed analytics ID, so these chests are not logged under the default one.
        registry.analitycsId = "MULTIPLAYER_TOURNAMENT_CHEST";
        
        if (silent)
        {
            registry.StoreInPendingRewards();
        }
        else
        {
            CityHud.Instance.OpenPendingGiftsRewardsWindow(registry);
            CityHud.Instance.RefreshBars();
            // Kept out of the build: an event bus of another framework that nothing in the game has or listens to.
#if HF_EVENTS_MANAGER
            HFEventsManager.RaiseEvent(new ResourcesChangedEvent());
#endif
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public ResourceTypes[] GetResourceTypes()
    {
        List<ResourceTypes> result = new List<ResourceTypes>(2);

        // Gold
        if (m_goldTokens > 0)
            result.Add(ResourceTypes.TOKEN_MULTIPLAYER_GOLD);

        // Silver
        if (m_silverTokens > 0)
            result.Add(ResourceTypes.TOKEN_MULTIPLAYER_SILVER);

        // Wood
        if (m_woodTokens > 0)
            result.Add(ResourceTypes.TOKEN_MULTIPLAYER_WOOD);

        // Hard coins
        if (m_hardCoins > 0)
            result.Add(ResourceTypes.HARD_COIN);

        return result.ToArray();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public int[] GetAmounts()
    {
        List<int> result = new List<int>(2);

        // Gold
        if (m_goldTokens > 0)
            result.Add(m_goldTokens);

        // Silver
        if (m_silverTokens > 0)
            result.Add(m_silverTokens);

        // Wood
        if (m_woodTokens > 0)
            result.Add(m_woodTokens);

        // Hard coins
        if (m_hardCoins > 0)
            result.Add(m_hardCoins);

        return result.ToArray();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void AddResource(ref List<ChestReward.ResourceAndQuantity> tmp, string path, int quantity, Rarity rarity)
    {
        if (quantity > 0)
        {
            ChestReward.ResourceAndQuantity res = new ChestReward.ResourceAndQuantity();
            res.reward = path;
            res.quantity = quantity;
            res.rarity = rarity;
            tmp.Add(res);
        }
    }
}
