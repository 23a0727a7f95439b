/*
 * Holds per-level forge tables and derives forge XP values from them. Each getter reads one field
 * from a row picked by a clamped index. The XP needed at a level is the xp multiplier of the row
 * for that level, times the baseValue of the row for the weapon's metalevel, times the
 * rarityMultiplier of the row for rarity plus one. So one list is indexed by three different
 * quantities. GetExpToSumFromWeapon totals the XP that consumed weapons give, and the ratio
 * methods turn these totals into bar fractions.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForgeWeaponSO : ScriptableObject
{
    public float WEAPON_SECONDARY_XP_MODIFIER;

    public List<ForgeWeaponMultipliers> forgeWeaponsLevels;

    [System.Serializable]
    public class ForgeWeaponMultipliers
    {
        public float xpMultiplier;
        public float statsMultiplier;
        public float baseValue;
        public float rarityMultiplier;
        public float goldMultiplier;
        public float forgeStone;
        public float sellPriceMultiplier;
    }

    /// <summary>
    /// Indexes of Count or more read the last row and negative ones read row 0. With 5 rows, 7
    /// reads index 4 and -2 reads index 0. An empty list makes the indexer throw.
    /// </summary>
    private ForgeWeaponMultipliers GetForgeWeaponMultiplier(int _level)
    {
        if (_level >= forgeWeaponsLevels.Count)
            _level = forgeWeaponsLevels.Count - 1;
        else if(_level < 0) 
        {
            _level = 0;
        }
        
        return forgeWeaponsLevels[_level];
    }

    public float GetXpMultiplayer(int _level)
    {
        ForgeWeaponMultipliers multipliers = GetForgeWeaponMultiplier(_level);
        return multipliers.xpMultiplier;
    }

    public float GetStatsMultiplier(int _level)
    {
        ForgeWeaponMultipliers multipliers = GetForgeWeaponMultiplier(_level);
        return multipliers.statsMultiplier;
    }

    public float GetBaseValue(int _level)
    {
        ForgeWeaponMultipliers multipliers = GetForgeWeaponMultiplier(_level);
        return multipliers.baseValue;
    }

    public float GetRarityMultiplier(int _level)
    {
        ForgeWeaponMultipliers multipliers = GetForgeWeaponMultiplier(_level);
        return multipliers.rarityMultiplier;
    }

    public float GetGoldMultiplier(int _level)
    {
        ForgeWeaponMultipliers multipliers = GetForgeWeaponMultiplier(_level);
        return multipliers.goldMultiplier;
    }

    public float GetForgeStone(int _level)
    {
        ForgeWeaponMultipliers multipliers = GetForgeWeaponMultiplier(_level);
        return multipliers.forgeStone;
    }

    public float GetSellPriceMultiplier(int _level)
    {
        ForgeWeaponMultipliers multipliers = GetForgeWeaponMultiplier(_level);
        return multipliers.sellPriceMultiplier;
    }

    /// <summary>
    /// For each consumed weapon, a starting value comes from the wildcard or normal rule. The costs
    /// of every level below its forge level are added, then its progress within its current level.
    /// </summary>
    public int GetExpToSumFromWeapon(List<EquipableItemData> _weapons,EquipableItemData _mainWeapon)
    {
        int totalXp = 0;

        for (int i = 0; i < _weapons.Count; i++)
        {
            int levelWeapon = _weapons[i].GetForgeLevel();
            int xpFromLevelToNextLevel = 0;
            EquipableItemPrefab prefabItem =
                GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_weapons[i].objPath);

            if (prefabItem.equipmentInfo.isForgeWildCard)
            {
                int minXpWildCard = prefabItem.equipmentInfo.minExpToWildCard;
                // Integer math truncates: a requirement of 410 at 25 percent gives 10250 / 100 =
                // 102.
                int xpForPercentageWildCard =
                    GetExpToASelectLevel(_mainWeapon,_mainWeapon.GetForgeLevel()) * prefabItem.equipmentInfo.percentageForWildCard / 100;
                // A wildcard gives the larger of its minimum and the percentage: 150 beats 102.
                if (minXpWildCard > xpForPercentageWildCard)
                {
                    xpFromLevelToNextLevel = minXpWildCard;
                }
                else
                {
                    xpFromLevelToNextLevel = xpForPercentageWildCard;
                }
            }
            else
            {
                // For a normal weapon, its level-0 cost is divided and rounded up: 100 / 3 gives
                // 34.
                xpFromLevelToNextLevel =
                    Mathf.CeilToInt(GetXPForItemAndLevel(_weapons[i], 0) / WEAPON_SECONDARY_XP_MODIFIER);
            }

            // A weapon at forge level 2 adds the costs of levels 0 and 1.
            for (int j = 0; j < levelWeapon; j++)
            {
                xpFromLevelToNextLevel += GetXPForItemAndLevel(_weapons[i],j);
            }

            xpFromLevelToNextLevel += _weapons[i].GetXpCurrentLevel();
            totalXp += xpFromLevelToNextLevel;
        }

        return totalXp;
    }
    
    public int GetXPForItemAndLevel(EquipableItemData _item,int _itemLevel)
    {
        float multiplier = GetXpMultiplayer(_itemLevel);

        float baseValue = GetBaseValue(GetMetaLevelFromWeapon(_item));
        float rarityValue = GetRarityMultiplier(GetRarityFromWeapon(_item));

        // Rounds up, unlike the truncating cast in the two methods below: a product of 99.2 gives
        // 100 here but 99 there.
        int returnValue = Mathf.CeilToInt(multiplier * baseValue * rarityValue);
        return returnValue;
    }

    public int GetExpToASelectLevel(EquipableItemData _weapon,int _level)
    {
        float expMultiplier = GetXpMultiplayer(_level);
        float baseValue = GetBaseValue(GetMetaLevelFromWeapon(_weapon));
        float rarityValue = GetRarityMultiplier(GetRarityFromWeapon(_weapon));

        return (int)(expMultiplier * baseValue * rarityValue);
    }
    
    /// <summary>
    /// Same product as GetExpToASelectLevel, using the weapon's own forge level.
    /// </summary>
    public int GetExpToNextLevelFromWeapon(EquipableItemData _weapon)
    {
        float multiplier = GetXpMultiplayer(_weapon.GetForgeLevel());

        float baseValue = GetBaseValue(GetMetaLevelFromWeapon(_weapon));
        float rarityValue = GetRarityMultiplier(GetRarityFromWeapon(_weapon));

        return (int)(multiplier * baseValue * rarityValue);
    }
    
    public int GetMetaLevelFromWeapon(EquipableItemData _weapon)
    {
        EquipableItemPrefab equipmentInfo =
            GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_weapon.objPath);

        return equipmentInfo.equipmentInfo.metalevel;
    }

    public int GetRarityFromWeapon(EquipableItemData _weapon)
    {
        EquipableItemPrefab equipmentInfo =
            GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_weapon.objPath);

        // The rarity enum value is shifted by one, so the lowest rarity reads row 1 and row 0 of
        // rarityMultiplier is not reached through this path.
        int returnValue = ((int) equipmentInfo.equipmentInfo.rarity);
        return returnValue + 1;
    }

    public float GetExpBarRatio(EquipableItemData _weapon)
    {
        float returnValue = 0;
        float totalLocalExp = GetExpToNextLevelFromWeapon(_weapon);
        float currentXp = _weapon.GetXpCurrentLevel();

        // A zero requirement yields 0 instead of dividing by zero. The ratio is not capped, so it
        // can exceed 1.
        if (totalLocalExp == 0)
        {
            returnValue = 0;
		}
		else
		{
			returnValue = currentXp / totalLocalExp;
		}

        return returnValue;
    }


	/// <summary>
	/// Same as the overload above, but uses XP supplied by the caller instead of the weapon's
	/// stored progress.
	/// </summary>
	public float GetExpBarRatio(EquipableItemData _weapon,int _xp)
	{
		float returnValue = 0;
		float totalLocalExp = GetExpToNextLevelFromWeapon(_weapon);
		float currentXp = _xp;

		if (totalLocalExp == 0)
		{
            returnValue = 0;
		}
		else
		{
			returnValue = currentXp / totalLocalExp;
		}

		return returnValue;
	}

    public float GetExpGainBarRatio(EquipableItemData _mainWeapon, List<EquipableItemData> _secondaryWeapons)
    {
        // if the user hasn't selected secondary weapons by default the gain bar is 0;
        float returnValue = 0;
        if (_secondaryWeapons.Count > 0)
        {
            float totalLocalExp = GetExpToNextLevelFromWeapon(_mainWeapon);
            float currentXp = GetExpToSumFromWeapon(_secondaryWeapons,_mainWeapon);
            currentXp += _mainWeapon.GetXpCurrentLevel();
            
            if(currentXp != 0 && totalLocalExp != 0)
            {
                returnValue = currentXp / totalLocalExp;
            
                // Caps the ratio at 1. For example, 60 current XP plus 300 gained against a
                // requirement of 200 gives 1.8, which returns 1.
                if(returnValue > 1 )
                    return 1;
            }
        }

        return returnValue;
    }
    

    public int GetExpRemainToMaxLevel(EquipableItemData _mainWeapon)
    {
        int returnValue = 0;
        int data = _mainWeapon.GetForgeLevel();
        int myCurrentXP = _mainWeapon.GetXpCurrentLevel();

        EquipableItemPrefab prefabItem =
            GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_mainWeapon.objPath);

        int maxLevel = prefabItem.equipmentInfo.maxForgeLevel;

        // Sums the costs from the current level through maxForgeLevel inclusive. Level 3 with a
        // maximum of 5 sums levels 3, 4 and 5, then the progress already made is subtracted.
        for (int i = data; i < (maxLevel+1); i++)
        {
            returnValue +=  GetExpToASelectLevel(_mainWeapon,i);
        }

        returnValue = returnValue - myCurrentXP;

        return returnValue;
    }
}
