/*
 * Builds a RewardsRegistry listing what one chest hands out, from a ChestReward.ChestRewardInfo.
 * GenerateReward goes through the info's categories in a fixed order and passes each to a Register
 * helper, and every helper adds RewardCollection entries to the same registry. Loot-table entries
 * are rolled through RandomReward at the given loot metalevel, while fixed entries are loaded with
 * Resources or looked up by name and added with their quantity. Afterwards the registered count is
 * compared with GetNumberOfItemsInRewardChest, and any shortfall is filled by rolling a start
 * table cached in defaultTable.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ChestRewardGenerator : MonoBehaviour
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public RewardsRegistry GenerateReward(ChestReward.ChestRewardInfo _chestRewardInfo, int _lootMetalevel, string _chestPath = "", bool _storeReward = false, bool _reducesChances = true)
	{
		// Set to true whenever a counted entry has a positive quantity, even if its rolls later
		// register nothing. Hard coins, customization wildcards and forge wildcards never set it,
		// and forge stones set it through the ref only on their fallback path.
		bool rewardExist = false;
		RewardsRegistry rewardsRegistry = new RewardsRegistry();
		rewardsRegistry.chestPath = _chestPath;
		// Both of these helpers return early for a quantity of zero or less, so an empty amount
		// adds nothing.
		this.RegisterHardCoins(_chestRewardInfo.hardCoinsContent, rewardsRegistry);
		this.RegisterCustomizationWildcards(_chestRewardInfo.guaranteeCustomizationWildCard, rewardsRegistry);
		for (int c = 0; c < _chestRewardInfo.guaranteeEquipable.Count; c++)
		{
			if (_chestRewardInfo.guaranteeEquipable[c].quantityOrRolls > 0)
			{
				rewardExist = true;
			}
			// Guaranteed equipables pass true for _warranteed, so a roll that yields nothing
			// raises the metalevel and tries again instead of being used up.
			this.RegisterLootRewards(_chestRewardInfo.guaranteeEquipable[c].itemOrPath, _chestRewardInfo.guaranteeEquipable[c].quantityOrRolls, true, _lootMetalevel, _chestRewardInfo.guaranteeEquipable[c].rarity, rewardsRegistry, _reducesChances);
		}
		// Registers an entry whatever the quantity is, because RegisterForgeWildCards has no
		// guard.
		this.RegisterForgeWildCards(_chestRewardInfo.guaranteeForgeWildCards, rewardsRegistry);
		for (int d = 0; d < _chestRewardInfo.ramdomContent.Count; d++)
		{
			if (_chestRewardInfo.ramdomContent[d].quantityOrRolls > 0)
			{
				rewardExist = true;
			}
			this.RegisterLootRewards(_chestRewardInfo.ramdomContent[d].itemOrPath, _chestRewardInfo.ramdomContent[d].quantityOrRolls, true, _lootMetalevel, _chestRewardInfo.ramdomContent[d].rarity, rewardsRegistry, _reducesChances);
		}
		for (int e = 0; e < _chestRewardInfo.guaranteeStatues.Count; e++)
		{
			if (_chestRewardInfo.guaranteeStatues[e].quantityOrRolls > 0)
			{
				rewardExist = true;
			}
			this.RegisterStatues(_chestRewardInfo.guaranteeStatues[e].quantityOrRolls, _chestRewardInfo.guaranteeStatues[e].itemOrPath, rewardsRegistry);
		}
		this.RegisterForgeStonesRewards(_chestRewardInfo.guaranteeForgeStone, rewardsRegistry, ref rewardExist);
		for (int f = 0; f < _chestRewardInfo.guaranteeConsumables.Count; f++)
		{
			if (_chestRewardInfo.guaranteeConsumables[f].quantityOrRolls > 0)
			{
				rewardExist = true;
			}
			this.RegisterConsumables(_chestRewardInfo.guaranteeConsumables[f].quantityOrRolls, _chestRewardInfo.guaranteeConsumables[f].itemOrPath, rewardsRegistry);
		}
		for (int g = 0; g < _chestRewardInfo.guaranteeBoosters.Count; g++)
		{
			if (_chestRewardInfo.guaranteeBoosters[g].quantityOrRolls > 0)
			{
				rewardExist = true;
			}
			// Boosters go through the consumable lookup too, keyed by itemOrPath.
			this.RegisterConsumables(_chestRewardInfo.guaranteeBoosters[g].quantityOrRolls, _chestRewardInfo.guaranteeBoosters[g].itemOrPath, rewardsRegistry);
		}
		for (int h = 0; h < _chestRewardInfo.highlightedItem.Count; h++)
		{
			if (_chestRewardInfo.highlightedItem[h].quantityOrRolls > 0)
			{
				rewardExist = true;
			}
			this.RegisterConsumables(_chestRewardInfo.highlightedItem[h].quantityOrRolls, _chestRewardInfo.highlightedItem[h].itemOrPath, rewardsRegistry);
		}
		for (int i = 0; i < _chestRewardInfo.guaranteeResources.Count; i++)
		{
			if (_chestRewardInfo.guaranteeResources[i].quantity > 0)
			{
				rewardExist = true;
			}
			this.RegisterResources(_chestRewardInfo.guaranteeResources[i].reward, _chestRewardInfo.guaranteeResources[i].quantity, _chestRewardInfo.guaranteeResources[i].rarity, rewardsRegistry);
		}
		// Example of the top-up: ramdomContent rolls of 3, one guaranteed equipable with 1, and
		// one forge-stone entry give 5 expected. If the registry reports 4, one extra roll is made
		// on the default table.
		int numberOfItemsInRewardChest = this.GetNumberOfItemsInRewardChest(_chestRewardInfo);
		int totalNumberOfRewards = rewardsRegistry.GetTotalNumberOfRewards(false);
		if (totalNumberOfRewards < numberOfItemsInRewardChest)
		{
			if (ChestRewardGenerator.defaultTable == null)
			{
				// Loaded once and kept in the static field, so later chests reuse the same table.
				ChestRewardGenerator.defaultTable = Resources.Load<GameObject>("LootTables/InitialTable/StartTable");
			}
			// The top-up always uses Rarity.NONE and passes true for reducing chances, whatever
			// _reducesChances is.
			this.RegisterLootRewards(ChestRewardGenerator.defaultTable, numberOfItemsInRewardChest - totalNumberOfRewards, true, _lootMetalevel, Rarity.NONE, rewardsRegistry, true);
		}
		if (_storeReward)
		{
			rewardsRegistry.StoreInPendingRewards();
		}
		// Assigned after StoreInPendingRewards has run, just before the registry is returned.
		rewardsRegistry.rewardExist = rewardExist;
		return rewardsRegistry;
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int GetNumberOfItemsInRewardChest(ChestReward.ChestRewardInfo _chestRewardInfo)
	{
		// Adds the rolls of the ramdomContent and guaranteeEquipable lists. Forge stones,
		// consumables, boosters and highlighted items count once per entry, whatever their
		// quantity. Statues, resources, hard coins and wildcards are not counted. Example: rolls
		// {2,1}, one equipable with 1, two forge-stone entries and one consumable of 10 give
		// 3+1+2+1 = 7.
		int itemCount = 0;
		for (int i = 0; i < _chestRewardInfo.ramdomContent.Count; i++)
		{
			itemCount += _chestRewardInfo.ramdomContent[i].quantityOrRolls;
		}

		for (int j = 0; j < _chestRewardInfo.guaranteeEquipable.Count; j++)
		{
			itemCount += _chestRewardInfo.guaranteeEquipable[j].quantityOrRolls;
		}

		for (int k = 0; k < _chestRewardInfo.guaranteeForgeStone.Count; k++)
		{
			itemCount++;
		}
		itemCount += _chestRewardInfo.guaranteeConsumables.Count;
		itemCount += _chestRewardInfo.guaranteeBoosters.Count;
		itemCount += _chestRewardInfo.highlightedItem.Count;
		return itemCount;
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RegisterLootRewards(GameObject _lootTableGameObject, int _rolls, bool _warranteed, int _metalevel, Rarity _rarity, RewardsRegistry _registry, bool _reduceChances = true)
	{
		RandomReward randomReward = new RandomReward();
		randomReward.rolls = _rolls;
        // The roll count is set before this check, but a null table returns without registering
        // anything.
        if (_lootTableGameObject == null)
        {
            return;
        }
        // Tests the known table components in this order and stores the object of the first match.
        // If none match, table is left unassigned.
        if (_lootTableGameObject.GetComponent<StaticLootTable>())
        {
            randomReward.table = _lootTableGameObject.GetComponent<StaticLootTable>().gameObject;
        }
        else if (_lootTableGameObject.GetComponent<DynamicCurveLootTable>())
        {
            randomReward.table = _lootTableGameObject.GetComponent<DynamicCurveLootTable>().gameObject;
        }
        else if (_lootTableGameObject.GetComponent<FixedLootTable>())
        {
            randomReward.table = _lootTableGameObject.GetComponent<FixedLootTable>().gameObject;
        }
        else if (_lootTableGameObject.GetComponent<AutoWeaponLootTable>())
        {
            randomReward.table = _lootTableGameObject.GetComponent<AutoWeaponLootTable>().gameObject;
        }
        else if (_lootTableGameObject.GetComponent<AutoUtilLootTable>())
        {
            randomReward.table = _lootTableGameObject.GetComponent<AutoUtilLootTable>().gameObject;
        }
        else if (_lootTableGameObject.GetComponent<AutoHelmetLootTable>())
        {
            randomReward.table = _lootTableGameObject.GetComponent<AutoHelmetLootTable>().gameObject;
        }
        else if (_lootTableGameObject.GetComponent<AutoConsumableLootTable>())
        {
            randomReward.table = _lootTableGameObject.GetComponent<AutoConsumableLootTable>().gameObject;
        }
        int rollsUsed = 0;
		int passes = 0;
		int metalevel = _metalevel;
		// The loop ends when all rolls are used, after 100 passes, or when the metalevel reaches
		// 60. Example: 2 guaranteed rolls starting at metalevel 58, with nothing found at 58 or
		// 59, raise it to 60 and stop with nothing registered.
		while (rollsUsed < _rolls && passes < 100)
		{
			if (metalevel >= 60)
			{
				break;
			}
			RandomItemOptions _options = new RandomItemOptions(_rarity, null, false);
			// A fresh RandomItemOptions with the requested rarity is built on every pass.
			RewardCollectionMonobehavior reward = randomReward.GetReward(metalevel, _options, null, null, _reduceChances);
			if (reward != null)
			{
				_registry.RegisterReward(reward.reward);
				rollsUsed++;
			}
			else if (_warranteed)
			{
				// A guaranteed roll that found nothing retries one metalevel higher, and only
				// passes limits how often this can happen.
				metalevel++;
			}
			else
			{
				// A roll that is not guaranteed is used up even when it yields nothing.
				rollsUsed++;
			}
			passes++;
		}
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RegisterLootRewards(string name, int _rolls, bool _warranteed, int _metalevel, Rarity _rarity, RewardsRegistry _registry, bool _reducesChances = true)
	{
		// Loads the table by Resources path. If the asset is missing, nothing is registered.
		GameObject lootTableGameObject = Resources.Load<GameObject>(name);
		if (lootTableGameObject == null)
		{
            return;
		}
        RegisterLootRewards(lootTableGameObject,_rolls,_warranteed,_metalevel,_rarity,_registry,_reducesChances);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RegisterReward(GenericLootTable<GenericLootInfo> _lootTable, int _rolls, int _metalevel, Rarity _rarity, RewardsRegistry _rewardsRegistry)
	{
		RandomReward randomReward = new RandomReward();
		randomReward.rolls = _rolls;
		randomReward.table = _lootTable.gameObject;
		// Rolls exactly _rolls times at a fixed metalevel with chance reduction on. Unlike
		// RegisterLootRewards it does not retry or raise the metalevel.
		for (int i = 0; i < _rolls; i++)
		{
			RandomItemOptions options = new RandomItemOptions(_rarity, null, false);
			RewardCollectionMonobehavior reward = randomReward.GetReward(_metalevel, options, null, null, true);
			_rewardsRegistry.RegisterReward(reward.reward);
		}
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RegisterForgeStonesRewards(List<ChestReward.ItemOrLootTable> _list, RewardsRegistry _registry, ref bool _rewardExist)
	{
		// A null list adds nothing.
		if (_list != null)
		{
			for (int i = 0; i < _list.Count; i++)
			{
				int quantityOrRolls = _list[i].quantityOrRolls;
				RewardCollection rewardCollection = new RewardCollection();
				// The same path is loaded twice, once as a RewardSO for the fallback entry and
				// once as a prefab component.
				rewardCollection.rewardType = Resources.Load<RewardSO>(_list[i].itemOrPath);
				rewardCollection.quantity = quantityOrRolls;
				RewardCollectionMonobehavior rewardCollectionMonobehavior = Resources.Load<RewardCollectionMonobehavior>(_list[i].itemOrPath);
				if (rewardCollectionMonobehavior != null)
				{
					// When the prefab exists, its reward is registered once per unit of quantity,
					// so a quantity of 3 adds three separate entries.
					for (int j = 0; j < quantityOrRolls; j++)
					{
						if (rewardCollectionMonobehavior != null)
						{
							_registry.RegisterReward(rewardCollectionMonobehavior.reward);
						}
					}
				}
				else
				{
					// Fallback: a single collection that holds the whole quantity, with rarity
					// left unset. It marks a reward as existing even when the quantity is zero.
					_rewardExist = true;
					_registry.RegisterReward(rewardCollection);
				}
			}
		}
	}


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RegisterHardCoins(int _quantity, RewardsRegistry _registry)
	{
		if (_quantity <= 0)
		{
			return;
		}
		RewardCollection rewardCollection = new RewardCollection();
		rewardCollection.rewardType = Resources.Load<RewardSO>("Hard Reward");
		// Hard coins always have rarity R5, and customization wildcards below always have R4.
		rewardCollection.rarity = Rarity.R5;
		rewardCollection.quantity = _quantity;
		_registry.RegisterReward(rewardCollection);
	}


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RegisterCustomizationWildcards(int _quantity, RewardsRegistry _registry)
	{
		if (_quantity <= 0)
		{
			return;
		}
		RewardCollection rewardCollection = new RewardCollection();
		rewardCollection.rewardType = Resources.Load<RewardSO>("Customization Wildcard Reward");
		rewardCollection.rarity = Rarity.R4;
		rewardCollection.quantity = _quantity;
		_registry.RegisterReward(rewardCollection);
	}


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RegisterResources(string _reward, int _quantity, Rarity _rarity, RewardsRegistry _registry)
	{
		if (_quantity <= 0)
		{
			return;
		}
		RewardCollection rewardCollection = new RewardCollection();
		// _reward is a Resources path to a RewardSO. Rarity comes from the caller rather than from
		// the asset.
		rewardCollection.rewardType = Resources.Load<RewardSO>(_reward);
		rewardCollection.rarity = _rarity;
		rewardCollection.quantity = _quantity;
		_registry.RegisterReward(rewardCollection);
	}


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RegisterForgeWildCards(int _quantity, RewardsRegistry _registry)
	{
		RandomReward randomReward = new RandomReward();
		RewardCollection rewardCollection = new RewardCollection();
		GameObject wildCardPrefab = Resources.Load<GameObject>("EquipableItems/SCRAP/ForgeWildCard");
		// The wildcard prefab is turned into a reward type through
		// RandomReward.LoadEquipableReward, and its rarity is read from the prefab's
		// equipmentInfo.
		rewardCollection.rewardType = randomReward.LoadEquipableReward(wildCardPrefab.GetComponent<EquipableItemPrefab>());
		rewardCollection.rarity = wildCardPrefab.GetComponent<EquipableItemPrefab>().equipmentInfo.rarity;
		rewardCollection.quantity = _quantity;
		_registry.RegisterReward(rewardCollection);
	}


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RegisterStatues(int _quantity, string _itemOrPath, RewardsRegistry _registry)
	{
		if (_quantity <= 0)
		{
			return;
		}
		RewardCollection rewardCollection = new RewardCollection();
		StatueSO statueSO = Resources.Load<StatueSO>(_itemOrPath);
		// If no StatueSO is found at the path, nothing is registered. Rarity comes from the statue
		// asset's rewardRarity.
		if (statueSO != null)
		{
			rewardCollection.rewardType = statueSO;
			rewardCollection.rarity = statueSO.rewardRarity;
			rewardCollection.quantity = _quantity;
			_registry.RegisterReward(rewardCollection);
		}
	}


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RegisterConsumables(int _quantity, string _itemName, RewardsRegistry _registry)
	{
		RewardCollection rewardCollection = null;
		if (_quantity <= 0)
		{
			return;
		}
		// Looks up the consumable by name through the GFFConsumableItemManager singleton. An
		// unknown name is skipped without any error.
		ConsumableItemPrefab itemPrefabObjectData = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(_itemName);
		if (itemPrefabObjectData != null)
		{
			// Creates a new runtime ConsumableReward instance on every call and wraps the
			// looked-up prefab in it. Rarity is taken from that prefab.
			ConsumableReward consumableReward = ScriptableObject.CreateInstance<ConsumableReward>();
			consumableReward.itemPrefab = itemPrefabObjectData;
			rewardCollection = new RewardCollection(consumableReward);
			rewardCollection.rarity = itemPrefabObjectData.GetRarity();
			rewardCollection.quantity = _quantity;
			_registry.RegisterReward(rewardCollection);
		}
	}
}
