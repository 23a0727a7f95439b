/*
 * A storehouse building whose item capacity comes from its ArmoryTaskProperty. On start it tops up
 * the player's consumable inventory slots to the total for its level. It also answers capacity
 * queries for a given, the current and the maximum level.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class Storehouse : Building
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Start()
	{
		base.Start();
		// Owned slots are the size of the standard consumable inventory, not a value stored on the
		// building.
		int ownedSlots = GetItemCapacity();
		ArmoryTaskProperty armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;
		int totalSlotsForLevel = armoryTaskProperty.GetTotalSlotsForLevel(GetLevel());
		bool isVisiting = VisitCityManager.instance.IsVisiting;
		// Example: a level total of 12 with 8 owned slots adds 4. Nothing is added while visiting,
		// and extra slots are never removed.
		if (ownedSlots < totalSlotsForLevel && !isVisiting)
        {
            GameFSM.gameData.AddConsumableSlots(totalSlotsForLevel - ownedSlots);
        }
    }

	public int[] maxItemsAllowed
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// The array is stored on the task property, so reads and writes go there rather than
			// to this building.
			return ((ArmoryTaskProperty)buildTaskProperty).maxItemsAllowed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			((ArmoryTaskProperty)buildTaskProperty).maxItemsAllowed = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetItemCapacity(int _level)
	{
		ArmoryTaskProperty armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;
		// Example: at current level 2, asking for level 4 gives the slots for level 2 plus
		// maxItemsAllowed[2] and [3]. Asking for level 1 gives the slots for level 1 with no
		// additions.
		int totalSlotsForLevel = armoryTaskProperty.GetTotalSlotsForLevel(Mathf.Min(_level, GetLevel()));
		// Starts from the slots for the lower of _level and the current level and adds
		// maxItemsAllowed for each level above the current one up to _level, within the array.
		for (int i = GetLevel(); i < _level && i < maxItemsAllowed.Length; i++)
		{
			totalSlotsForLevel += maxItemsAllowed[i];
		}
		return totalSlotsForLevel;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetMaxLevelCapacity()
	{
		ArmoryTaskProperty armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;
		// The array length is passed as the level, counting one entry per level.
		return armoryTaskProperty.GetTotalSlotsForLevel(armoryTaskProperty.maxItemsAllowed.Length);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetLevelTotalCapacity(int _level)
	{
		ArmoryTaskProperty armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;
		return armoryTaskProperty.GetTotalSlotsForLevel(_level);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetItemCapacity()
	{
		return GameFSM.gameData.inventoryConsumable.standardInventory.Count;
	}
}
