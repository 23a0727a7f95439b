/*
 * Prices and applies weapon forging, in which secondary weapons or wildcards are consumed to add
 * experience to a main weapon and raise its forge level. ForgeWeapon sums the experience and turns
 * it into a level and leftover with GetNewLevelFromExp. It prices the forge through
 * GetCostToForgeWeapon and GetFinalCost, then removes the consumed items, subtracts the cost,
 * writes the new level and saves. Costs are gold and forge stones, plus transmutation stones when
 * levels are gained. The other methods read limits and stats from the building level, the item
 * prefabs and forgeWeaponsScriptable to preview and gate forging.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Forge : Building
{
    public delegate void ForgeDelegate(EquipableItemData _item, List<EquipableItemData> _secondaryItems);
    /// <summary>
    /// Raised from ForgeWeapon outside the tutorial, before the secondary items are removed, so
    /// handlers still receive the full list.
    /// </summary>
    public static event ForgeDelegate OnItemForged;

    public void ForgeWeapon(EquipableItemData _mainWeapon, List<EquipableItemData> _secondaryWeapons)
    {
        // Experience, level and cost are all derived from the main weapon's current level, so they
        // must be computed before SetLevel and SetExp below; otherwise GetFinalCost would see no
        // levels gained and leave out the transmutation stones.
        int newExperience = forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryWeapons, _mainWeapon);
        int newLvl = GetNewLevelFromExp(ref newExperience, _mainWeapon);

        // Cost to forge
        GFFResourcesCollection[] costs = GetCostToForgeWeapon(_mainWeapon, _secondaryWeapons);

        // In tutorial mode no event is raised and the secondary items stay in their inventories,
        // but the cost is still subtracted and the main weapon still levels up.
        if (!isTutorial)
        {
            // invoke event notification

            if (OnItemForged != null)
                OnItemForged(_mainWeapon, _secondaryWeapons);

            // Removed secondary weapons from storages

            for (int j = 0; j < _secondaryWeapons.Count; j++)
            {
                // Each consumed item leaves the inventory it came from: items whose prefab is
                // flagged as a forge wildcard leave the wildcard inventory and the rest leave the
                // armory, matching the two sources merged by GetItemListForForgeItems.
                EquipableItemPrefab prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_secondaryWeapons[j].objPath);

                if (prefab.equipmentInfo.isForgeWildCard)
                    GameFSM.gameData.RemoveForgeWildCard(_secondaryWeapons[j], false);
                else
                    GameFSM.gameData.RemoveArmoryItem(_secondaryWeapons[j], false);
            }
        }

        // Substract cost
        GFFResourcesManager.Instance.TrySubstract(costs, null);

        // Set weapon stats
        _mainWeapon.SetLevel(newLvl);
        // Receives the leftover experience within the new level, as returned through the ref
        // parameter, not the total gained.
        _mainWeapon.SetExp(newExperience);

        // Clear selected secondary items
        CityHud.Instance.forgeSecondaryItemWindow.selectedItems.Clear();
        // Saved last, after inventories, resources and weapon stats are all updated.
        SaveGameManager.Instance.SaveGame();
    }

    /// <summary>
    /// Maxweapon forge x metalevel
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public int GetMaxWeaponLevel(int _level)
    {
        // _level is zero-based, so building level 1 maps to index 0.
        return maxWeaponForgeMetalevel[_level];
    }

    public int GetMaxWeaponLevel()
    {
        return GetMaxWeaponLevel(GetLevel() - 1);
    }

    public List<EquipableItemData> GetItemListForForgeItems(bool _isMainItem)
    {
        List<EquipableItemData> temporalList = null;

        // A main item can only come from the armory; secondary candidates also include forge
        // wildcards, appended after the armory items.
        if (_isMainItem)
        {
            temporalList = GameFSM.gameData.armory.GetAllItems(false);
        }
        else
        {
            // Get all weapons from armory
            temporalList = GameFSM.gameData.armory.GetAllItems(false);

            // Get all wildcards from wildcard inventory
            temporalList.AddRange(GameFSM.gameData.forgeWildcards.GetAllItems(false));
        }

        return temporalList;
    }

    public List<CityFighter> GetAllFighters()
    {
        List<CityFighter> cityFigthers = CityManager.Instance.GetAllFighters();

        return cityFigthers;
    }

    public int GetExpFromWeapon(EquipableItemData _weapon)
    {
        return _weapon.xp;
    }

    public int GetMaxLevelFromWeapon(EquipableItemData _weapon)
    {
        // The cap comes from the item's prefab, not from the forge building's level.
        EquipableItemPrefab prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_weapon.objPath);
        return prefab.equipmentInfo.maxForgeLevel;
    }

    /// <summary>
    /// Sums gold and forge-stone costs over the secondary items. It then moves any gold above the
    /// city's maximum gold storage into forge stones and passes the pair to GetFinalCost, which may
    /// append transmutation stones.
    /// </summary>
    public GFFResourcesCollection[] GetCostToForgeWeapon(EquipableItemData _mainWeapon, List<EquipableItemData> _weapons)
    {
        int cost = 0;
        int costForgeStone = 0;
        int nextExpToNextLevel = 0;

        EquipableItemPrefab mainItemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_mainWeapon.objPath);

        for (int i = 0; i < _weapons.Count; i++)
        {
            nextExpToNextLevel = 0;
            EquipableItemPrefab itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_weapons[i].objPath);

            float forgeGoldMult = 0;

            // A regular weapon costs its own experience to next level times the gold multiplier of
            // its metalevel, truncated to int on each addition, plus forge stones for its
            // metalevel.
            if (itemPrefab.equipmentInfo.type != EquipableType.FORGEWILDCARD)
            {
                nextExpToNextLevel = forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_weapons[i]);

                forgeGoldMult = forgeWeaponsScriptable.GetGoldMultiplier(itemPrefab.equipmentInfo.metalevel);

                costForgeStone += (int)forgeWeaponsScriptable.GetForgeStone(forgeWeaponsScriptable.GetMetaLevelFromWeapon(_weapons[i]));

                cost = (int)(cost + (nextExpToNextLevel * forgeGoldMult));
            }
            else
            {
                // A wildcard adds no forge stones and is priced at the main weapon's rate.
                // xpByLevel is the main weapon's level-0 experience divided by
                // WEAPON_SECONDARY_XP_MODIFIER and rounded up. xpRatio is the gold for the main
                // weapon's next level per unit of xpByLevel.
                int xpByLevel = Mathf.CeilToInt(forgeWeaponsScriptable.GetXPForItemAndLevel(_mainWeapon, 0) / forgeWeaponsScriptable.WEAPON_SECONDARY_XP_MODIFIER);

                nextExpToNextLevel = forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_mainWeapon);

                forgeGoldMult = forgeWeaponsScriptable.GetGoldMultiplier(mainItemPrefab.equipmentInfo.metalevel);

                int maxExp = forgeWeaponsScriptable.GetExpRemainToMaxLevel(_mainWeapon);
                int iGold = (int)(nextExpToNextLevel * forgeGoldMult);

                float xpRatio = (iGold / (float)xpByLevel);

                int dropExp = itemPrefab.equipmentInfo.minExpToWildCard;
                int percentageExp = (forgeWeaponsScriptable.GetExpToASelectLevel(_mainWeapon, _mainWeapon.GetForgeLevel(false)) * itemPrefab.equipmentInfo.percentageForWildCard) / 100;

                // Priced experience is the larger of minExpToWildCard and percentageForWildCard
                // percent of the main weapon's experience for its current level, capped at what
                // remains to max level; e.g. a minimum of 50 against 25% of 400 = 100 gives 100,
                // cut to 60 if only 60 remain.
                nextExpToNextLevel = (dropExp <= percentageExp) ? percentageExp : dropExp;

                if (maxExp < nextExpToNextLevel)
                    nextExpToNextLevel = maxExp;

                cost = (int)(cost + (xpRatio * nextExpToNextLevel));
            }
        }

        // Check max capacity
        int currentCapacity = GetMaxResourceCapacity(ResourceTypes.GOLD);

        // Gold above the storable maximum is charged as forge stones: the excess and one forge
        // stone are both valued in hard coin and the ratio is rounded; e.g. 2000 excess gold worth
        // 40 against 8 per stone adds 5 stones, and gold is capped.
        if (cost > currentCapacity)
        {
            int guardarMoney = cost - currentCapacity;
            int dineroGARDAAA = GFFResourcesManager.Instance.ConvertToHardCoin(ResourceTypes.GOLD, guardarMoney);
            int forgePersoConcreto = GFFResourcesManager.Instance.ConvertToHardCoin(ResourceTypes.FORGESTONE, 1);

            int tokenGuardat = Mathf.RoundToInt((float)dineroGARDAAA / forgePersoConcreto);

            costForgeStone += tokenGuardat;
            cost = currentCapacity;
        }

        GFFResourcesCollection[] costs = new GFFResourcesCollection[]
        {
            new GFFResourcesCollection(ResourceTypes.GOLD, cost),
            new GFFResourcesCollection(ResourceTypes.FORGESTONE, costForgeStone)
        };

        return GetFinalCost(costs, _mainWeapon, _weapons);
    }

    public int GetMainStatFromWeapon(EquipableItemData _weapon)
    {
        EquipableItemPrefab prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_weapon.objPath);

        FighterStatModifierSO.SerializableFighterStatModifier value = prefab.equipmentInfo.GetMainStat();

        float statValue = value.GetValue(_weapon.GetForgeLevel(false));

        return (int)(statValue);
    }

    public int GetLevelFromWeapon(EquipableItemData _weapon)
    {
        return _weapon.GetForgeLevel(false);
    }

    /// <summary>
    /// Starting from the weapon's current level and its experience within that level, it pays each
    /// level's cost until the rest falls short, leaving that rest in _exp; e.g. 30 held plus 100
    /// gained against costs of 80 then 120 gives one level with 50 left. The result is capped at
    /// the prefab's max forge level.
    /// </summary>
    public int GetNewLevelFromExp(ref int _exp, EquipableItemData _weapon)
    {
        int level = 0;
        int xpToCurrentLevel = 0;
        int xpToReachNextLevel = 0;
        int realLvlAchievable = 0;

        // Get Current Lvl / XP to next lvl
        level = _weapon.GetForgeLevel(false);
        xpToCurrentLevel = forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_weapon);
        xpToReachNextLevel = _exp + _weapon.GetXpCurrentLevel();

        // Calculate new Level
        while (xpToReachNextLevel >= 0)
        {
            _exp = xpToReachNextLevel;
            xpToReachNextLevel -= xpToCurrentLevel;

            if (xpToReachNextLevel < 0)
                break;

            level++;
            // After the first step, each cost is looked up for the newly reached level rather than
            // read from the weapon.
            xpToCurrentLevel = forgeWeaponsScriptable.GetExpToASelectLevel(_weapon, level);
        }

        // Check max level
        realLvlAchievable = GetMaxLevelFromWeapon(_weapon);

        if (level > realLvlAchievable)
        {
            return realLvlAchievable;
        }

        return level;
    }

    /// <summary>
    /// Same walk as the ref overload, but the caller's experience is untouched, a zero total never
    /// enters the loop, and realNewLevel skips the max-level cap, which WillForgeAtMaxLevel relies
    /// on.
    /// </summary>
    public int GetNewLevelFromExp(int _exp, EquipableItemData _weapon, bool realNewLevel = false)
    {
        int level = 0;
        int xpToCurrentLevel = 0;
        int xpToReachNextLevel = 0;
        int realLvlAchievable = 0;

        level = _weapon.GetForgeLevel(false);
        xpToCurrentLevel = forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_weapon);
        xpToReachNextLevel = _exp + _weapon.GetXpCurrentLevel();

        while (xpToReachNextLevel > 0)
        {
            _exp = xpToReachNextLevel;
            xpToReachNextLevel -= xpToCurrentLevel;

            if (xpToReachNextLevel < 0)
                break;

            level++;
            xpToCurrentLevel = forgeWeaponsScriptable.GetExpToASelectLevel(_weapon, level);
        }

        // Check max level
        realLvlAchievable = GetMaxLevelFromWeapon(_weapon);

        if (realNewLevel)
        {
            return level;
        }
        else
        {
            if (level > realLvlAchievable)
            {
                return realLvlAchievable;
            }
        }
        return level;
    }

    public int GetNewStatsFromLevel(int _nextLevel, EquipableItemData _weapon)
    {
        EquipableItemPrefab prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_weapon.objPath);
        FighterStatModifierSO.SerializableFighterStatModifier stats = prefab.equipmentInfo.GetMainStat();

        // Lets callers preview the main stat at a level the weapon does not have yet.
        float nextLvlStat = stats.GetValue(_nextLevel);

        return (int)(nextLvlStat);
    }

    public bool CanForge(EquipableItemData _item)
    {
        bool canForge = true;

        int forgeLvl = GetForgeMaxLevel();

        // Once the forge's metalevel cap reaches 50, any item may be forged regardless of its loot
        // metalevel.
        if (forgeLvl >= 50)
        {
            return true;
        }

        EquipableItemPrefab prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        int lootMetalevel = prefab.equipmentInfo.lootMetalevel;

        // Otherwise the item's loot metalevel must not exceed the cap from the forge's current
        // building level.
        if (lootMetalevel <= forgeLvl)
        {
            canForge = true;
        }
        else
        {
            canForge = false;
        }

        return canForge;
    }

    public bool HasWeaponsToForgeAsMain(EquipableItemData _item)
    {
        bool canForge = true;
        int forgeLvl = GetForgeMaxLevel();

        EquipableItemPrefab prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        int lootMetalevel = prefab.equipmentInfo.lootMetalevel;

        EquipableItemPrefab currentPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        FighterStatModifierSO.SerializableFighterStatModifier stats = currentPrefab.equipmentInfo.GetMainStat();

        // An item with no main stat is rejected before the metalevel check, and unlike CanForge
        // there is no shortcut at 50.
        if (stats == null)
        {
            canForge = false;
        }
        else
        {
            if (lootMetalevel > forgeLvl)
            {
                canForge = false;
            }
            else
            {
                canForge = true;
            }
        }

        return canForge;
    }

    public int GetForgeMaxLevel()
    {
        return maxWeaponForgeMetalevel[GetLevel() - 1];
    }

    public bool WillForgeAtMaxLevel(EquipableItemData _mainWeapon, List<EquipableItemData> _secondaryWeapons)
    {
        int realExp = forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryWeapons, _mainWeapon);
        int realLvl = GetNewLevelFromExp(realExp, _mainWeapon, true);

        int realLvlAchievable = GetMaxLevelFromWeapon(_mainWeapon);

        // True only when the uncapped level exceeds the weapon's max forge level; landing exactly
        // on the cap returns false.
        if (realLvl > realLvlAchievable)
        {
            return true;
        }

        return false;
    }

    public GFFResourcesCollection[] GetFinalCost(GFFResourcesCollection[] _cost, EquipableItemData _mainItem, List<EquipableItemData> _secondaryWeapons)
    {
        int nextExperience = forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryWeapons, _mainItem);
        int nextLevel = GetNewLevelFromExp(ref nextExperience, _mainItem);

        // Levels gained by this forge, measured against the weapon's current level.
        int diferenceLvl = nextLevel - _mainItem.GetForgeLevel(false);

        // When the weapon gains levels, the returned array also holds the transmutation stone entry for its rarity.
        if (diferenceLvl > 0)
        {
            // Forge transmutation stone for the item's rarity
            GFFResourcesCollection _costSet = new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R1, 0);

            // Get Rarity from item
            EquipableItemPrefab currentPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_mainItem.objPath);
            Rarity itemRarity = currentPrefab.equipmentInfo.rarity;

            // Rarities R2 to R5 pick the matching stone type, one stone per level gained; any
            // other rarity keeps the R1 entry with an amount of 0.
            switch (itemRarity)
            {
                case Rarity.R2:
                    _costSet = new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R2, diferenceLvl);
                    break;

                case Rarity.R3:
                    _costSet = new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R3, diferenceLvl);
                    break;

                case Rarity.R4:
                    _costSet = new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R4, diferenceLvl);
                    break;

                case Rarity.R5:
                    _costSet = new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R5, diferenceLvl);
                    break;
            }

            // Expects _cost to hold gold and forge stones at indices 0 and 1, as built by
            // GetCostToForgeWeapon.
            GFFResourcesCollection[] costs = new GFFResourcesCollection[] { _cost[0], _cost[1], _costSet };

            return costs;
        }

        return _cost;
    }

    /// <summary>
    /// Uses the first city building whose Warehouse stores the resource at level 1: warehouses
    /// allowed at the top HQ level, times one warehouse's capacity at its last level, plus the
    /// resource's initial capacity. With no such warehouse it returns int.MaxValue, so
    /// GetCostToForgeWeapon never converts gold.
    /// </summary>
    private int GetMaxResourceCapacity(ResourceTypes _resource)
    {
        int totalCapacity = int.MaxValue;

        for (int i = 0; i < CityManager.Instance.availableBuildings.Length; i++)
        {
            Building building = CityManager.Instance.availableBuildings[i];

            Warehouse warehouse = building.GetComponent<Warehouse>();

            if (warehouse != null && warehouse.GetCapacity(_resource, 1) > 0)
            {
                Warehouse building_class = warehouse;
                int level = building_class.buildTaskProperty.levels.Length -1;

                int maximum_buildings = building_class.GetMaxBuildings(CityManager.Instance.GetMaxHqLevel() - 1);
                int curr_capacity = building_class.GetCapacity(_resource, level);
                int initial_capacity = GFFResourcesManager.Instance.GetResourceOption(_resource).initialCapacity;

                totalCapacity = maximum_buildings * curr_capacity + initial_capacity;
                break;
            }
        }

        return totalCapacity;
    }
}
