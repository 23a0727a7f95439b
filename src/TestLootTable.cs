/*
 * Rolls a loot table many times and tallies what comes out, so its distribution can be sampled.
 * DoRandom goes through the full reward path once per roll and counts the results in several ways:
 * by reward name plus rarity, by reward type, by each sub-table the roll passed through, and by
 * summed tint and resource quantities. DoGetRandomItemFormTable skips that path, draws straight
 * from the StaticLootTable on lootTable.table and counts each item. Both read rolls, rarity,
 * itemsTag and tagOnly from fields declared elsewhere in the class, and keep their tallies in
 * local dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TestLootTable : MonoBehaviour
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void DoRandom()
    {
		// Keys join the collection name and the reward rarity, so one reward at two rarities gets
		// two entries; "Nothing" counts rolls that returned no collection.
		Dictionary<string, int> rewardCounts = new Dictionary<string, int>();
		// Keyed by the runtime type of rewardType; empty rolls are filed under the private Nothing
		// type so they share this dictionary.
		Dictionary<System.Type, int> typeCounts = new Dictionary<System.Type, int>();
		// Counts how many rolls passed through each reductionRegistry key, plus a "Scrap" entry
		// for scrap equipment.
		Dictionary<string, int> tableCounts = new Dictionary<string, int>();
		Dictionary<string, int> tintCounts = new Dictionary<string, int>();
		Dictionary<ResourceTypes, int> resourceCounts = new Dictionary<ResourceTypes, int>();

		for (int i = 0; i < rolls; i++)
		{
			RandomItemOptions options = new RandomItemOptions(rarity, itemsTag, tagOnly);
			RewardCollectionMonobehavior collection = lootTable.GetReward(rewardMetalevel, options, null, null, true);
			// A null collection means the roll produced no reward.
			if (collection == null)
			{
				if (rewardCounts.ContainsKey("Nothing"))
				{
					rewardCounts["Nothing"] = rewardCounts["Nothing"] + 1;
				}
				else
				{
					rewardCounts.Add("Nothing", 1);
				}

				if (typeCounts.ContainsKey(typeof(Nothing)))
				{
					typeCounts[typeof(Nothing)] = typeCounts[typeof(Nothing)] + 1;
				}
				else
				{
					typeCounts.Add(typeof(Nothing), 1);
				}
			}
			else
			{
				var equipable = collection.reward.rewardType as EquipableReward;
				// Scrap is counted once per roll, whatever the quantity.
				if (equipable != null && equipable.itemPrefab.equipmentInfo.type == EquipableType.SCRAP)
				{
					if (tableCounts.ContainsKey("Scrap"))
					{
						tableCounts["Scrap"] = tableCounts["Scrap"] + 1;
					}
					else
					{
						tableCounts.Add("Scrap", 1);
					}
				}

				var resource = collection.reward.rewardType as ResourceReward;
				if (resource != null)
				{
					// Resources and tints add the reward quantity rather than 1, so rolls giving 5
					// and then 3 of one resource store 8.
					if (resourceCounts.ContainsKey(resource.resourceType))
					{
						resourceCounts[resource.resourceType] = resourceCounts[resource.resourceType] + collection.reward.quantity;
					}
					else
					{
						resourceCounts.Add(resource.resourceType, collection.reward.quantity);
					}
				}

				var tint = collection.reward.rewardType as TintReward;
				if (tint != null)
				{
					if (!tintCounts.ContainsKey(tint.name))
					{
						tintCounts.Add(tint.name, collection.reward.quantity);
					}
					else
					{
						tintCounts[tint.name] = tintCounts[tint.name] + collection.reward.quantity;
					}
				}

				foreach (var entry in collection.reductionRegistry)
				{
					// Entries keyed "StartTable" are left out of the table tally.
					if (entry.Key == "StartTable")
					{
						continue;
					}

					if (!tableCounts.ContainsKey(entry.Key))
					{
						tableCounts.Add(entry.Key, 1);
					}
					else
					{
						tableCounts[entry.Key] = tableCounts[entry.Key] + 1;
					}
				}

				if (rewardCounts.ContainsKey(collection.name + collection.reward.rarity))
				{
					rewardCounts[collection.name + collection.reward.rarity] = rewardCounts[collection.name + collection.reward.rarity] + 1;
				}
				else
				{
					rewardCounts.Add(collection.name + collection.reward.rarity, 1);
				}

				if (typeCounts.ContainsKey(collection.reward.rewardType.GetType()))
				{
					typeCounts[collection.reward.rewardType.GetType()] = typeCounts[collection.reward.rewardType.GetType()] + 1;
				}
				else
				{
					typeCounts.Add(collection.reward.rewardType.GetType(), 1);
				}
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void DoGetRandomItemFormTable()
	{
		Dictionary<StaticLootItem, int> itemCounts = new Dictionary<StaticLootItem, int>();
		RandomItemOptions options = new RandomItemOptions(rarity, itemsTag, tagOnly);

		for (int i = 0; i < rolls; i++)
		{
			// The options object is shared across rolls, so rarity is set again before each draw
			// to keep every roll at the configured rarity.
			options.rarity = rarity;
			StaticLootItem loadedItem = lootTable.table.GetComponent<StaticLootTable>().RandomItem(options);

			if (!itemCounts.ContainsKey(loadedItem))
			{
				itemCounts.Add(loadedItem, 1);
			}
			else
			{
				itemCounts[loadedItem] = itemCounts[loadedItem] + 1;
			}
		}
	}

	/// <summary>
	/// Used only as a dictionary key for rolls that gave nothing.
	/// </summary>
	private class Nothing
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Nothing()
		{
		}
	}
}
