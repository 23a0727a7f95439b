/*
 * Derives a merchant chest's cost and contents from the player's tweaked fighter metalevel. The
 * chest level is that metalevel divided by 5 and floored. It indexes the level table in the chest
 * scriptable object, and the chest quality then picks the entry within that level. GetChestCost
 * turns the entry's cost into a one-item resource array and stores it in the cost field, which
 * AllCostAreConvertibles later reads.
 */
using Reborn;
using Reborn.TaskManaging;
using UnityEngine;

[System.Serializable]
public partial class MerchantRewardGenerator : ChestRewardGenerator
{
    public bool HasResourcesToOpenTheChest()
    {
        return true;
    }

	public GFFResourcesCollection[] GetChestCost()
    {
        float price;
        // Challenge and multiplayer chests pay in tokens of their own kind: wood by default,
        // silver for MID quality and gold for HIGH. Hard-coin chests pay in hard coins. Any other
        // kind returns the stored cost field unchanged.
        switch (kindOfChest)
        {
            case KindOfChest.CHALLENGE:
                price = GetMerchantInfoLevel().cost;
                // The int cast truncates the float price, so a cost of 2.7 charges 2.
                cost = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_WOOD, (int)price) };

                if (chestQuality == MerchantChestRewardsSO.ChestSize.MID)
                    cost = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_SILVER, (int)price) };

                if (chestQuality == MerchantChestRewardsSO.ChestSize.HIGH)
                    cost = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_GOLD, (int)price) };
                break;
            case KindOfChest.MULTIPLAYER:
                price = GetMerchantInfoLevel().cost;
                cost = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_WOOD, (int)price) };

                if (chestQuality == MerchantChestRewardsSO.ChestSize.MID)
                    cost = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_SILVER, (int)price) };

                if (chestQuality == MerchantChestRewardsSO.ChestSize.HIGH)
                    cost = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_GOLD, (int)price) };
                break;
            case KindOfChest.HARDCOINS:
                var priceResource = GetMerchantInfoLevel();
                price = priceResource.cost;
                cost = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.HARD_COIN, (int)price) };
                break;
            default:
                break;
        }
        return cost;
    }
    public bool AllCostAreConvertibles()
    {
        // An empty cost array yields true; the first non-convertible resource type yields false.
        for (int i = 0; i < cost.Length; ++i)
        {
            var resourceOption = GFFResourcesManager.Instance.GetResourceOption(cost[i].type);
            if (!resourceOption.isConvertible)
                return false;
        }
        return true;
    }
    public string GetChestModelPath()
    {
        return chestPrefabPath;
    }

    public int GetChestRarity()
    {
        return (int)chestQualityMessage;
    }

    int GetLootMetalevelForMerchantRewards()
    {
        return GameFSM.gameData.GetFightersTweakedMetalevel();
    }

    public int GetChestLevel()
    {
        // Example: metalevel 12 gives 12 / 5 = 2.4, floored to chest level 2; metalevels 10 to 14
        // all share that level.
        int chestLevel = Mathf.FloorToInt (GetLootMetalevelForMerchantRewards() / 5f);
        return chestLevel;
    }

    public string GetChestNameKey()
    {
        return chestNameKey;
    }

    public Vector3 GetScaleForModel()
    {
        return previewWindowModelScale;
    }

	public RewardsRegistry GenerateMerchantReward()
	{
		return GenerateReward (GetChestRewardInfo (), GetLootMetalevelForMerchantRewards (), chestPrefabPath, true, true);
	}

    public ChestReward.ChestRewardInfo GetChestRewardInfo()
    {
        ChestReward.ChestRewardInfo chestRewardInfo = new ChestReward.ChestRewardInfo();
        // The contents come from the same level and quality entry as the cost.
        chestRewardInfo = GetMerchantInfoLevel().chestContent;
        return chestRewardInfo;
    }

    private MerchantChestRewardsSO.MerchantInfoByLevel GetMerchantInfoLevel()
    {
        var chestLevel = GetChestLevel();
        // The chest quality's int value serves as the index into the level's per-kind entries.
        return chestInfoScriptable.merchantInfoByLevel[chestLevel].infoByChestKind[(int)chestQuality];
    }
}
