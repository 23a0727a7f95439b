/*
 * Holds the saved state of one fighter: experience, level and rank, equipment, skills, unlocks and
 * training flags. It is serialized with Newtonsoft JSON, and fields marked JsonIgnore are left
 * out. Level methods read lvlData and look up experience curves in FighterManager's modules, using
 * the hero curve when type is HERO. Equip checks combine the item's data with this fighter's
 * unlocks and rank. Skills live in two dictionaries that map a skill id to a zero-based level, and
 * the skill helpers all go through GetSkillList.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System.Runtime.CompilerServices;

[System.Serializable]
public partial class FighterData
{
	/// <summary>
	/// Set to a new GUID string only by the LevelData constructor. CreateCopy serializes it, so a
	/// copy keeps the same id.
	/// </summary>
	public string id;

	public string name;

	/// <summary>
	/// Absolute accumulated experience, compared against curve totals. ModifyXp keeps it at zero or
	/// above, and GetNeededExpToNextLevel may raise it for non-AI fighters.
	/// </summary>
	public int totalExperience;

	public int power;
	public int training;

	public Rarity rarity;

	public string visualPrefab;
	public string combatPrefab;
	public string cityPrefab;

	public FighterTypes type;

	public Inventory<EquipableItemData> inventory;

	/// <summary>
	/// IsHealed and IsDead compare this exactly against 1 and 0, so values in between count as
	/// neither.
	/// </summary>
	public float normalizedHealth;

    /// <summary>
    /// Stays null unless it is passed to the constructor or set by deserialization. Every level
    /// method dereferences it.
    /// </summary>
    public LevelData lvlData;
	public int initialRank;

	/// <summary>
	/// Maps a skill id to its zero-based level. GetSkillLevel adds one when asked for a human
	/// value.
	/// </summary>
	public Dictionary<string,int> activeSkills;
	public Dictionary<string,int> passiveSkills;

	/// <summary>
	/// Maps an unlock type to its level. HasUnlock with a level argument tests for an exact match.
	/// </summary>
	public Dictionary<UnlockTypes, int> unlocks;
	/// <summary>
	/// Gets an entry on every AddOrUpgradeUnlock call, duplicates included. It is excluded from
	/// JSON, so CreateCopy returns the empty list the constructor made.
	/// </summary>
	[JsonIgnore] public List<UnlockTypes> newUnlocks;

	public bool isAI;
	public float AImetalevelTweak;

	public DateTime trainingLostDate;
	public int heroNumberOfPackagesPayed;
	public bool isTrainingBoosterActive;
	public SkinManager.SavableSkinConfig savableSkinConfig;

	/// <summary>
	/// Returns the ArmorPart unlock level, or 0 when that unlock is absent. The setter does
	/// nothing.
	/// </summary>
	[JsonIgnore] public int ArmorLevel
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			if (HasUnlock(UnlockTypes.ArmorPart))
			{
				return GetUnlockLevel(UnlockTypes.ArmorPart);
			}
			return 0;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private set
		{
		}
	}

	/// <summary>
	/// Divisor in CalculateArmorLvl: every five human-readable relative levels add one armor level.
	/// </summary>
	public static readonly float ARMOR_LVL_INCREMENTS = 5;

	public FighterData()
	{
		inventory = new Inventory<EquipableItemData>();
		activeSkills = new Dictionary<string, int>();
		passiveSkills = new Dictionary<string, int>();
		fixedActiveSkills = new List<string>();
		fixedPassiveSkills = new List<string>();
		unlocks = new Dictionary<UnlockTypes, int>();
		newUnlocks = new List<UnlockTypes>();
	}

	/// <summary>
	/// Chains to the parameterless constructor first, so the collections exist before lvlData and a
	/// fresh GUID id are set.
	/// </summary>
	public FighterData(LevelData _lvlData) : this()
	{
		lvlData = _lvlData;
		id = Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Zero means no seed has been picked yet. GetSkillGenerationSeed fills it in lazily.
	/// </summary>
	public int skillGenerationSeed;

	public bool fixedSkillsGenerated;

	public bool someSkillHasBeenRevealed;
	public int skillRevealIndex;

	public List<string> fixedActiveSkills;
	public List<string> fixedPassiveSkills;

	[JsonIgnore] public int metalevelReference;

	[JsonIgnore] public FighterStatModifierSO.SerializableFighterStatModifier[] enemyCustomModifiers;

	/// <summary>
	/// Orders fighters by descending power. For example, x.power 10 and y.power 30 give 20, which
	/// is positive, so x sorts after y.
	/// </summary>
	public class FighterDataPowerComparer : IComparer<FighterData>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(FighterData x, FighterData y)
		{
			return y.power - x.power;
		}
	}

	#region Temporal methods
	/// <summary>
	/// Left out of both JSON and Unity serialization, so CreateCopy copies it by hand.
	/// </summary>
	[JsonIgnore] [System.NonSerialized] public float m_eloModifier;
	#endregion

	#region Interface
	[MethodImpl(MethodImplOptions.NoInlining)]
    public FighterData CreateCopy()
    {
        // Deep-copies through a JSON round trip. JsonIgnore members do not survive it, so the next
        // two assignments restore them. The enemyCustomModifiers array is shared by reference
        // rather than cloned.
        string serializedObject = JsonConvert.SerializeObject(this);
        FighterData t = JsonConvert.DeserializeObject<FighterData>(serializedObject);
        t.enemyCustomModifiers = this.enemyCustomModifiers;
		t.m_eloModifier = this.m_eloModifier;
        return t;
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CanPromote()
	{
		return FighterManager.Instance.CanPromote(this);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CanLevelUp()
	{
		// GetNeededExpToNextLevel returns the experience earned inside the current level, and
		// GetRelativeExpToNextLevel returns the experience that level requires. It is called
		// first, so a non-AI fighter's totalExperience may already be adjusted. For example,
		// earned 120 against required 100 gives -20, which is at most 0, so the result is true if
		// lvl is below the last level of the rank.
		int neededExpToNextLvl = GetNeededExpToNextLevel();
		int relativeExpToNextLvl = GetRelativeExpToNextLevel();

		return (relativeExpToNextLvl - neededExpToNextLvl) <= 0 && lvlData.lvl < FighterManager.LEVELS_PER_RANK - 1;
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsHealed()
	{
		return normalizedHealth == 1;
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsDead()
	{
		return normalizedHealth == 0;
	}
	#endregion
	#region Item Management
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void InitializeInventory()
	{
		// Gives each of the five slot types a capacity of one.
		inventory.Init(new Dictionary<SlotType, int>() {
			{ SlotType.Head, 1 } ,
			{ SlotType.LeftWeapon, 1 } ,
			{ SlotType.RightWeapon, 1 } ,
			{ SlotType.Utility1, 1 } ,
			{ SlotType.Utility2, 1 } ,
		});

	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool AddItem(EquipableItemData _item)
	{
		return inventory.AddItem(_item);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool AddItem(EquipableItemData _item, SlotType _slot, bool _regenerateFighterThumbnail = false)
	{
		return inventory.AddItem(_item, _slot);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RemoveItem(EquipableItemData _item)
	{
		inventory.RemoveItem(_item);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public EquipableItemData GetItem(SlotType _type)
	{
		// When a slot holds several items, only the first one found is returned.
		List<EquipableItemData> items = inventory.FindItemsBySlotType(_type);
		if (items != null && items.Count > 0)
		{
			return items[0];
		}
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public List<EquipableItemData> GetAllItems()
	{
		return inventory.GetAllItems();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CanEquip(EquipableItemPrefab _item)
	{
		if (_item == null)
		{
		    return false;
		}

		// Scrap and forge wildcard items can never be equipped, whatever the slot or rank.
		bool isScrap = _item.equipmentInfo.type == EquipableType.SCRAP || _item.equipmentInfo.type == EquipableType.FORGEWILDCARD;
		bool equipTypeMatch = _item.equipmentInfo.canBeUsedBy == FighterTypes.ALL
		                      || _item.equipmentInfo.canBeUsedBy == type;

		bool locationUnlocked = false;

		// Head needs the Helmet unlock at any level. Utility1 needs UtilSlot at any level, but
		// Utility2 needs UtilSlot at exactly level 1. All other slots count as open.
		switch (_item.equipmentInfo.slotType)
		{
			case SlotType.Head:
				locationUnlocked = HasUnlock(UnlockTypes.Helmet);
				break;
			case SlotType.Utility1:
				locationUnlocked = HasUnlock(UnlockTypes.UtilSlot);
				break;
			case SlotType.Utility2:
				locationUnlocked = HasUnlock(UnlockTypes.UtilSlot, 1);
				break;
			default:
				locationUnlocked = true;
				break;
		}

		// Compares the zero-based rank with the item's minimum. This only decides the result once
		// type and slot checks pass.
		bool ELO_Unlocked = GetCurrentRank() >= _item.equipmentInfo.minimumRankForEquip;

		if (!isScrap && equipTypeMatch && locationUnlocked)
		{
			return ELO_Unlocked;
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UseConsumable(CityFighter _fighter, ConsumableItemPrefab _consumablePrefab, ConsumableItemData _consumableData)
	{
		// The consumable is used only when its id is found in the global consumable inventory. It
		// is removed there before its effect is applied to the city fighter.
		if (GameFSM.gameData.inventoryConsumable.FindItem(_consumableData.id) != null)
        {
        	GameFSM.gameData.RemoveConsumableItem(_consumableData);
	        _consumablePrefab.UseConsumable(_fighter);
        }
	}
	#endregion
	#region Level management

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetMetaLevel(bool _humanReadable = false)
	{
		if (_humanReadable)
		{
			return lvlData.metaLvl + 1;
		}
		return lvlData.metaLvl;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetExp()
	{
		return totalExperience;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetNeededExpToNextLevel(bool _useOldData = false)
	{
		// Heroes always use the hero curve and ignore _useOldData. Other types pick the old or the
		// current curve.
		float previousExp = 0;
		int neededExp = 0;

		if (type != FighterTypes.HERO)
		{
			if (_useOldData)
			{
				previousExp = FighterManager.ExpModuleOld.GetLevelTotalExp(lvlData.metaLvl);
			}
			else
			{
				previousExp = FighterManager.ExpModule.GetLevelTotalExp(lvlData.metaLvl);
			}
		}
		else
		{
			previousExp = FighterManager.ExpModuleHero.GetLevelTotalExp(lvlData.metaLvl);
		}
		// Experience gained beyond the total needed to reach the current meta level. Despite the
		// name, this is progress, not a remaining amount.
		neededExp = Mathf.FloorToInt(totalExperience - previousExp);

		if (!isAI)
		{
			// For players, a deficit is removed by raising totalExperience to the level's starting
			// total. For example, total 80 against a start of 100 gives -20, total becomes 100,
			// and the result is 0. AI fighters can return a negative value.
			if (neededExp < 0)
			{
				totalExperience += Mathf.Abs(neededExp);
				neededExp = Mathf.FloorToInt(totalExperience - previousExp);
			}
		}

		return neededExp;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetRelativeExpToNextLevel(bool _useOldData = false)
	{
		if (type != FighterTypes.HERO)
		{
			if (_useOldData)
			{
				// Floored size of the step from the current meta level to the next one.
				return Mathf.FloorToInt(FighterManager.ExpModuleOld.GetNeededExpToLevelUp(lvlData.metaLvl + 1));
			}
			return Mathf.FloorToInt(FighterManager.ExpModule.GetNeededExpToLevelUp(lvlData.metaLvl + 1));
		}
		return Mathf.FloorToInt(FighterManager.ExpModuleHero.GetNeededExpToLevelUp(lvlData.metaLvl + 1));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetTotalExpToNextLevel()
	{
		// Total experience at which the next meta level starts. Unlike the methods around it, this
		// has no option to use the old curve.
		if (type != FighterTypes.HERO)
		{
			return Mathf.FloorToInt(FighterManager.ExpModule.GetLevelTotalExp(lvlData.metaLvl + 1));
		}
		return Mathf.FloorToInt(FighterManager.ExpModuleHero.GetLevelTotalExp(lvlData.metaLvl + 1));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetAccumulatedExpInSpecificLevel(int _level)
	{
		int result = 0;
		// Level 0 or below returns 0 without consulting a curve. Other levels round up, while the
		// neighbouring methods round down.
		if (_level <= 0)
		{
			result = 0;
		}
		else
		{
			if (type != FighterTypes.HERO)
			{
				result = Mathf.CeilToInt(FighterManager.ExpModule.GetLevelTotalExp(_level));
			}
			else
			{
				result = Mathf.CeilToInt(FighterManager.ExpModuleHero.GetLevelTotalExp(_level));
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float GetExpProgress(bool _unclamped = false, bool _useOldData = false)
	{
		float expProgress;
		float relativeExpToNextLevel;
		float neededExpToNextLevel;
		relativeExpToNextLevel = GetRelativeExpToNextLevel(_useOldData);
		neededExpToNextLevel = GetNeededExpToNextLevel(_useOldData);
		// Progress is earned divided by required, and a zero step or zero total experience gives
		// 0. For example, 50 of 200 gives 0.25. Unclamped, the value can go above 1, or below 0
		// for AI fighters.
		if (relativeExpToNextLevel == 0)
		{
			expProgress = 0;
		}
		else if (totalExperience == 0)
		{
			expProgress = 0;
		}
		else
		{
			expProgress = neededExpToNextLevel / relativeExpToNextLevel;
		}


		if(!_unclamped)
		{
			expProgress = Mathf.Clamp01(expProgress);
		}

		return expProgress;
	}

	/// <summary>
	/// Returns current level in relative value to current rank.
	/// E.g. if we are in level 5 of rank 2 (3 rank) we'll get a relative level of 4
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetRelativeLevel(bool _humanReadable = false)
	{
		if (_humanReadable)
		{
			return lvlData.lvl + 1;
		}
		return lvlData.lvl;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetCurrentMetalevelXPToLevelPercentaje(float _levelPercentaje)
	{
		// Moves totalExperience to a point between the start of the current meta level and the
		// start of the next one. For example, 100 and 300 at 0.5 give 200. Mathf.Lerp clamps the
		// percentage to the range 0 to 1.
		int curLevelTotalExp = GetAccumulatedExpInSpecificLevel(GetMetaLevel());
		int endLevelTotalExp = GetTotalExpToNextLevel();
		float levelNewTotalExp = Mathf.Lerp(curLevelTotalExp, endLevelTotalExp, _levelPercentaje);
		ModifyXp(Mathf.CeilToInt(levelNewTotalExp));
	}

	/// <summary>
	/// Returns current rank
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetCurrentRank(bool _humanReadable = false)
	{
		if (_humanReadable)
		{
			return lvlData.rank + 1;
		}
		return lvlData.rank;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int CalculateArmorLvl()
	{
		// Uses the human-readable relative level. For example, lvl 9 gives 10 / 5 = 2, and lvl 3
		// gives 4 / 5, floored to 0.
		return Mathf.FloorToInt(GetRelativeLevel(true) / ARMOR_LVL_INCREMENTS);

	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsMaxLevelReached()
	{
		// Index of the last meta level across all player ranks. The test is an equality, so a
		// higher value reads as false.
		return (GetMetaLevel() == FighterManager.MAX_RANKS_PLAYER * FighterManager.LEVELS_PER_RANK - 1);
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsFinalLevelReached()
	{
		// True only one meta level before the maximum.
		return (GetMetaLevel() == FighterManager.MAX_RANKS_PLAYER * FighterManager.LEVELS_PER_RANK - 2);
	}
	#endregion
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ModifyXp(int _xp)
	{
		// Negative input becomes 0.
		totalExperience = Mathf.Clamp(_xp, 0, int.MaxValue);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetFighterName(string _name)
	{
		name = _name;
		// Runs after the assignment so game data sees the new name.
		GameFSM.gameData.SetFightersName();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool SkillExist(string _id, bool _passive)
	{
		Dictionary<string, int> skills = GetSkillList(_passive);
		bool exist = skills.ContainsKey(_id);

		return exist;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetSkillLevel(string _id, bool _passive = false, bool _human = true)
	{
		// A missing skill returns 0 even in human mode. A human value of 0 therefore means the
		// skill is absent.
		bool exist = SkillExist(_id, _passive);
		if (!exist)
		{
			return 0;
		}
		Dictionary<string, int> skills = GetSkillList(_passive);
		int level = skills[_id];

		if (_human)
		{
			return level + 1;
		}
		else
		{
			return level;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddOrLevelUpSkill(string _id, bool _passive)
	{
		// Picks between an increment and a new entry at level 0.
		if (SkillExist(_id, _passive))
		{
			LevelUpSkill(_id, _passive);
		}
		else
		{
			AddNewSkill(_id, _passive);
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddNewSkill(string _id, bool _passive, int _level = 0)
	{
		// An existing skill is left unchanged, and its level is not reset to _level.
		bool alreadyExist = SkillExist(_id, _passive);

		if (alreadyExist)
		{
			return;
		}

		Dictionary<string, int> skills = GetSkillList(_passive);
		skills.Add(_id, _level);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RemoveSkill(string _id, bool _passive)
	{
		bool exist = SkillExist(_id, _passive);

		if (!exist)
		{
			return;
		}

		Dictionary<string, int> skills = GetSkillList(_passive);
		skills.Remove(_id);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LevelUpSkill(string _id, bool _passive, int _level = -1)
	{
		bool exist = SkillExist(_id, _passive);

		if (!exist)
		{
			return;
		}

		Dictionary<string, int> skills = GetSkillList(_passive);

			// -1 raises the level by one. Any other value is set as the absolute level, which is
			// how LevelUpSkillByIndex's _levelsQuantity gets used.
			if (_level == -1)
			{
				skills[_id]++;
			}
			else
			{
				skills[_id] = _level;
			}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LevelUpSkillByIndex(int _index, bool _passive, int _levelsQuantity = -1)
	{
		Dictionary<string, int> skills = GetSkillList(_passive);

		// The index follows the dictionary's enumeration order, the same order GetSkillAtIndex
		// uses.
		if (_index >= skills.Count)
		{
			return;
		}

		int count = 0;
		string id = null;

		foreach (KeyValuePair<string, int> skillLevel in skills)
		{
			if (count == _index)
			{
				id = skillLevel.Key;
				break;
			}
			count++;
		}

		LevelUpSkill(id, _passive, _levelsQuantity);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Dictionary<string, int> GetSkillList(bool _passive)
	{
		// Returns the live dictionary, so callers edit the fighter's skills directly.
		return (_passive ? passiveSkills : activeSkills);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetSkillAtIndex(int _index, bool _passive = false)
	{
		Dictionary<string, int> skills = GetSkillList(_passive);

		int count = 0;

		// Returns the key at enumeration position _index, or null when the index is past the end.
		foreach (KeyValuePair<string, int> skillLevel in skills)
		{
			if (_index != count)
			{
				count++;
				continue;
			}
			return skillLevel.Key;
		}
		return null;
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasRevealedSkills()
	{
		return someSkillHasBeenRevealed;
	}

	// Sets a flag so this fighter will reveal a random skill in his next combat.
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RevealSkill(int revealIndex)
	{
		someSkillHasBeenRevealed = true;
		skillRevealIndex = revealIndex;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasToGenerateFixedSkills()
	{
		// Heroes never need fixed skills, and other types need them until the flag is set.
		bool haveToGenerate = !fixedSkillsGenerated && type != FighterTypes.HERO;
		return haveToGenerate;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RegisterFixedSkills(SkillScriptableObject _skill1, SkillScriptableObject _skill2, bool _active)
	{
    	// Appends both names without removing earlier entries. ClearFixedSkills empties one list
    	// if it must be rebuilt.
    	List<string> skills = _active ? fixedActiveSkills : fixedPassiveSkills;
		skills.Add(_skill1.name);
		skills.Add(_skill2.name);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ClearFixedSkills(bool active)
	{
		if (active)
		{
			fixedActiveSkills.Clear();
		}
		else
		{
			fixedPassiveSkills.Clear();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetFixedSkillsGenerated(bool generated)
	{
		fixedSkillsGenerated = generated;
	}

	#region Unlock methods

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddOrUpgradeUnlock(UnlockTypes _unlock, int _level)
	{
		// An existing unlock's level is overwritten, even with a lower value.
		if (!unlocks.ContainsKey(_unlock))
		{
			unlocks.Add(_unlock, _level);
		}
		else
		{
			unlocks[_unlock] = _level;
		}

		// Records the unlock as new on every call, duplicates included, until ClearNewUnlocksList
		// runs.
		newUnlocks.Add(_unlock);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasUnlock(UnlockTypes _unlock, int _level = -1)
	{
		if (_level == -1)
		{
			return unlocks.ContainsKey(_unlock);
		}
		// Requires an exact level match, not that level or higher.
		return unlocks.ContainsKey(_unlock) && unlocks[_unlock] == _level;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetUnlockLevel(UnlockTypes _unlock)
	{
		int level = 0;
		if (HasUnlock(_unlock))
		{
			level = unlocks[_unlock];
		}
		else
		{
			// -1 marks an absent unlock. ArmorLevel avoids it by checking HasUnlock first.
			level = -1;
		}
		return level;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsNewUnlock(UnlockTypes _unlockType)
	{
		return newUnlocks.Contains(_unlockType);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ClearNewUnlocksList()
	{
		newUnlocks.Clear();
	}
	#endregion

	#region Training

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasTrainingLost()
	{
		// Training counts as lost only with positive training, a date that has been set, and no
		// active booster.
		return training > 0 && GetTrainingLostDate() != DateTime.MinValue && !isTrainingBoosterActive;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetTrainingLostDate(DateTime _newDate)
	{
		trainingLostDate = _newDate;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void DisableTrainingBoosterIfAny()
	{
		isTrainingBoosterActive = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public DateTime GetTrainingLostDate()
	{
		// Date is converted to UTC before comparing. A stored DateTime.MinValue always reads back
		// as MinValue.
		if (trainingLostDate == DateTime.MinValue)
		{
			return DateTime.MinValue;
		}
		return trainingLostDate.ToUniversalTime();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RemoveTrainingLostDate()
	{
		// DateTime.MinValue serves as the "no date" marker that GetTrainingLostDate and
		// HasTrainingLost check for.
		trainingLostDate = DateTime.MinValue;
	}
	#endregion

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetCacheThumbnailHash()
	{
		// Builds a key from meta level and the object paths of the LeftWeapon, RightWeapon and
		// Head items, with "null" for empty slots. For example, level 4, left "a", no right weapon
		// and head "h" give "4anullh". The variable leftItem holds the RightWeapon slot's item.
		EquipableItemData equippedWeapon = GetItem(SlotType.LeftWeapon);

		EquipableItemData leftItem = GetItem(SlotType.RightWeapon);
		string rightWeapon = leftItem == null ? "null" : leftItem.objPath;

		EquipableItemData head = GetItem(SlotType.Head);
		int figthterLevel = GetMetaLevel();

		string equippedWeaponPath = equippedWeapon == null ? "null" : equippedWeapon.objPath;

		string headPath = head == null ? "null" : head.objPath;

		string hash = string.Format("{0}{1}{2}{3}", figthterLevel, equippedWeaponPath, rightWeapon, headPath);

		return hash;
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddHeroUnlocks()
	{
		// Adds the five skill unlocks at level 0. Existing levels are kept, and nothing is
		// recorded in newUnlocks.
		if (!unlocks.ContainsKey(UnlockTypes.ActiveSkill1))
		{
			unlocks.Add(UnlockTypes.ActiveSkill1, 0);
		}
		if (!unlocks.ContainsKey(UnlockTypes.ActiveSkill2))
		{
			unlocks.Add(UnlockTypes.ActiveSkill2, 0);
		}
		if (!unlocks.ContainsKey(UnlockTypes.PassiveSkill1))
		{
			unlocks.Add(UnlockTypes.PassiveSkill1, 0);
		}
		if (!unlocks.ContainsKey(UnlockTypes.PassiveSkill2))
		{
			unlocks.Add(UnlockTypes.PassiveSkill2, 0);
		}
		if (!unlocks.ContainsKey(UnlockTypes.PassiveSkill3))
		{
			unlocks.Add(UnlockTypes.PassiveSkill3, 0);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetSkillGenerationSeed()
	{
		if (skillGenerationSeed == 0)
		{
			// Unity's integer Random.Range excludes the maximum, so the seed is between 1 and
			// 9998. It is never 0, so it is picked only once and then saved with the fighter.
			int newSeed = UnityEngine.Random.Range(1, 9999);
			skillGenerationSeed = newSeed;
		}
		return skillGenerationSeed;
	}
}
