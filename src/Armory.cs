/*
 * Manages armory item capacity per building level. On Start, the game data gains extra slots
 * whenever the current level's total exceeds the inventory count, except while visiting another
 * city. Capacity queries delegate to ArmoryTaskProperty.GetTotalSlotsForLevel.
 * GetItemCapacity(int) projects capacity for a higher level by adding per-level allowances.
 */
using UnityEngine;

public partial class Armory : Building
{
		protected override	void Start()
	{
		base.Start();

		int armoryCapacity = GetItemCapacity();
		ArmoryTaskProperty armoryTaskProperty;
		int currentLevel;
		int newArmoryCapacity;
		bool visiting;
		int toAdd;

		armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;
		currentLevel = GetLevel();
		newArmoryCapacity = armoryTaskProperty.GetTotalSlotsForLevel(currentLevel);
		visiting = VisitCityManager.instance.IsVisiting;

		// For example, 10 slots against a level total of 14 adds 4. Slots are only ever added
		// here, never removed.
		if (armoryCapacity < newArmoryCapacity && !visiting)
		{
			toAdd = newArmoryCapacity - armoryCapacity;

			GameFSM.gameData.AddArmorySlots(toAdd);
		}
	}

	/// <summary>
	/// Reads and writes the array stored on the build task property.
	/// </summary>
	public	int[] maxItemsAllowed
	{
		get{return (buildTaskProperty as ArmoryTaskProperty).maxItemsAllowed;}
		set{(buildTaskProperty as ArmoryTaskProperty).maxItemsAllowed = value;}
	}

	public	int GetItemCapacity(int _level)
	{
		ArmoryTaskProperty armoryTaskProperty = null;
		int capacity = 0;
		
		armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;

		// Below the current level, the _level total is used and the loop adds nothing. For
		// example, at level 2 asking for level 4, the result is the level 2 total plus allowances
		// [2] and [3].
		capacity = armoryTaskProperty.GetTotalSlotsForLevel(Mathf.Min(_level, GetLevel()));

		// Adds the per-level allowance for each level above the current one up to _level, on top of
		// the current level total; levels past the allowance array add nothing.
		for (int i = GetLevel(); i < _level && i < maxItemsAllowed.Length; i++)
		{
			capacity += maxItemsAllowed[i];
		}
		
		return capacity;
	}
	
	public    int GetItemCapacity()
	{
		// Current capacity is the size of the standard inventory, not a value from the property.
		return GameFSM.gameData.armory.standardInventory.Count;
	}
	
	public	int GetMaxLevelCapacity()
	{
		ArmoryTaskProperty armoryTaskProperty = null;
		int capacity = 0;
        int maxLevel = 0;

		armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;

		// The allowance array length serves as the highest level.
		maxLevel = armoryTaskProperty.maxItemsAllowed.Length;

		capacity = armoryTaskProperty.GetTotalSlotsForLevel(maxLevel);
		
		return capacity;
	}

	public	int GetLevelTotalCapacity(int _level)
	{
		ArmoryTaskProperty armoryTaskProperty = null;
		int levelTotal;

		armoryTaskProperty = buildTaskProperty as ArmoryTaskProperty;
		levelTotal = armoryTaskProperty.GetTotalSlotsForLevel(_level);

		return levelTotal;
	}
}
