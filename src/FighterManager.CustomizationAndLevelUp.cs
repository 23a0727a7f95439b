/*
 * Builds out fighter data for generated fighters and runs their experience, level-up, promotion,
 * health, class-sprite and price logic. RandomCustomizationForFighterData fills in missing looks
 * and a name, then replays unlocks for every metalevel up to the fighter's own. For non-hero
 * fighters it also draws gear from loot tables through GetGuaranteeItem and GetGuaranteeHelmet,
 * which retry at rising loot metalevels. Experience flows from AddExp into SetTotalExp, which can
 * call ForceLevelUp repeatedly. ForceLevelUp and ForcePromoteFighter both restore full health and
 * call AddUnocksAndUpgradeSkills. Player item rarities used for bot gear are cached in
 * playerAverageRarities and computed on first use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public partial class FighterManager : MonoBehaviour
{
    /// <summary>
    ///     Modifies the fighter data with random equipment, skills, visual and name.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RandomCustomizationForFighterData(ref FighterData _fighterData, bool _forceDefaultWeapons,
        bool _removeVisualPrefabsBecauseOfRarity, bool _setSkillsAutomatically, bool _avoidHelmet,
        FighterStatueEquipmentOptions equipmentOptions = null)
    {
        // Without level data there is no metalevel to drive unlocks or loot, so the fighter is
        // left completely unchanged.
        if (_fighterData.lvlData == null)
        {
            return;
        }

        CharacterInfo info = null;

        #region getting all visuals and the availabe ones

        // If any one of the three prefab paths is missing, a whole class look is picked at random.
        // If all three are present, the existing look is resolved through GetFighterInfo instead.
        if (string.IsNullOrEmpty(_fighterData.visualPrefab) ||
            string.IsNullOrEmpty(_fighterData.cityPrefab) ||
            string.IsNullOrEmpty(_fighterData.combatPrefab)
        )
        {
            CharacterInfo[] fighterClassPrefabs =
                GetFighterClass(_fighterData.type).prefabsCollection;
            List<CharacterInfo> availableFighterPrefabs = new List<CharacterInfo>();

            // The class prefabs are copied into a new list, so the filtering below never alters
            // the class's own collection.
            availableFighterPrefabs.AddRange(fighterClassPrefabs);
            if (_removeVisualPrefabsBecauseOfRarity)
            {
                // After a removal, i-- makes the loop revisit the same index. For example, with
                // three prefabs, removing index 1 shifts the third prefab down to index 1, and the
                // i-- followed by i++ checks it there rather than skipping it.
                for (int i = 0; i < availableFighterPrefabs.Count; i++)
                {
                    CharacterInfo fighterPrefab = availableFighterPrefabs[i];
                    bool rarityValid = false;
                    // A prefab survives this filter only if one of its rarity skin configs matches
                    // the fighter's rarity exactly.
                    CharacterInfo.RarityVisualConfigs[] skins = fighterPrefab.raritySkinConfigs;
                    for (int j = 0; j < skins.Length; j++)
                    {
                        CharacterInfo.RarityVisualConfigs raceSkin = skins[j];
                        if (raceSkin.rarity == _fighterData.rarity)
                        {
                            rarityValid = true;
                            break;
                        }
                    }

                    if (!rarityValid)
                    {
                        availableFighterPrefabs.Remove(fighterPrefab);
                        i--;
                    }
                }
            }

            // This also drops looks whose fighter-type unlock group is still marked coming soon.
            availableFighterPrefabs.RemoveAll(ShouldRemoveFighterPrefab);

            // When every look was filtered out, the first class prefab is used anyway, even if it
            // failed a filter. This needs the class collection to hold at least one entry. The
            // random pick that follows uses Unity's integer Random.Range, whose upper bound is
            // exclusive, so every index from 0 to Count-1 can be chosen.
            if (availableFighterPrefabs.Count == 0)
            {
                availableFighterPrefabs.Add(fighterClassPrefabs[0]);
            }

            #endregion

            #region setting up visuals
            
            //select visuals
            info = availableFighterPrefabs[Random.Range(0, availableFighterPrefabs.Count)];

            //fill out missing visuals with random options
            if (string.IsNullOrEmpty(_fighterData.visualPrefab))
            {
                // An existing visual prefab is kept. Only an empty one is replaced by the chosen
                // look's.
                _fighterData.visualPrefab = info.visualPrefab;
            }

            // The city and combat prefabs are always taken from the chosen look, even when only
            // one of the three paths was empty.
            _fighterData.cityPrefab = info.cityPrefab;
            _fighterData.combatPrefab = info.combatPrefab;
        }
        else
        {
            info = GetFighterInfo(
                _fighterData.type,
                _fighterData.visualPrefab,
                _fighterData.cityPrefab,
                _fighterData.combatPrefab);
        }
        #endregion

        #region set up name

        // A name is generated only when none is set. If no character info was found, the male-name
        // pool is used (isFemale false).
        if (string.IsNullOrEmpty(_fighterData.name))
        {
            if (info != null)
            {
                _fighterData.name = GetRandomName(info.isFemale);
            }
            else
            {
                _fighterData.name = GetRandomName(false);
            }
        }

        #endregion
        #region update 'skills' with valid values

        // This flag is true when the unlock list is empty. In that case every unlock entry gets
        // applied.
        bool hasExistingUnlocks = _fighterData.unlocks.Count == 0;
        // Skill-only updates happen only for fighters that already have unlocks and whose caller
        // asked for automatic skills.
        bool updateSkills = !hasExistingUnlocks && _setSkillsAutomatically;

        //unlocks will be filled 'empty values' only if vendor don't add any values to them 
        if (hasExistingUnlocks || updateSkills)
        {
            // The metalevel comes from metalevelReference when that is non-zero, and otherwise
            // from GetMetaLevel(true). For example, a result of 3 replays the unlock tables of
            // metalevels 0, 1 and 2, in that order.
            int unlockMetalevelCheck = _fighterData.metalevelReference == 0
                ? _fighterData.GetMetaLevel(true)
                : _fighterData.metalevelReference;

            for (int unlockMetalevelIndex = 0; unlockMetalevelIndex < unlockMetalevelCheck; unlockMetalevelIndex++)
            {
                UnlockInfo.UnlockEntry[] unlocks
                    = GetUnlocks(_fighterData.initialRank, unlockMetalevelIndex,
                        _fighterData.type == FighterTypes.HERO);
                // Metalevels with no unlock table, or an empty one, are skipped.
                if (unlocks != null && unlocks.Length > 0)
                {
                    foreach (UnlockInfo.UnlockEntry unlockEntry in unlocks)
                    {
                        // These are the five unlock types that carry skills: two active and three
                        // passive.
                        bool isSkillUnlock =
                            unlockEntry.unlockType == UnlockTypes.ActiveSkill1
                            || unlockEntry.unlockType == UnlockTypes.ActiveSkill2
                            || unlockEntry.unlockType == UnlockTypes.PassiveSkill1
                            || unlockEntry.unlockType == UnlockTypes.PassiveSkill2
                            || unlockEntry.unlockType == UnlockTypes.PassiveSkill3;

                        // On an empty list every entry is applied. On a populated list, under
                        // updateSkills, only the skill entries are applied and other unlock types
                        // are left as they are.
                        if (hasExistingUnlocks || (updateSkills && isSkillUnlock))
                        {
                            //this method deteccts skills and determines if it  needs to 'create new or level up old 1'
                            _fighterData.AddOrUpgradeUnlock(unlockEntry.unlockType, unlockEntry.value);
                        }
                    }
                }
            }
        }

        #endregion

        // Heroes, and calls that force default weapons, keep their gear untouched and skip all
        // item generation.
        bool applyStatueConfigurations = !_forceDefaultWeapons && _fighterData.type != FighterTypes.HERO;
        if (applyStatueConfigurations)
        {
            // C# does not allow a ref parameter to be captured by a lambda. The helmet and utility
            // filters below therefore capture this local copy instead.
            FighterData fighterDataForLambda = _fighterData;
            // Each slot maps to a fixed position in the player-rarity array: right weapon 0, left
            // weapon 1, utility1 2, utility2 3, helmet 4. So the array must hold at least five
            // entries.
            Rarity[] rarities = GetPlayerItemRarities();

            if (equipmentOptions == null)
            {
                // When no options are given, the shared default statue options are used.
                equipmentOptions = DEFAULT_STATUE_EQUIPMENT_OPTIONS;
            }

            // A slot rarity of NONE means "use the player's average rarity for that slot". Any
            // other value overrides it.
            Rarity rightItemsRarity = equipmentOptions.rightItemRarity == Rarity.NONE
                ? rarities[0]
                : equipmentOptions.rightItemRarity;
            Rarity leftItemRarity = equipmentOptions.leftItemRarity == Rarity.NONE
                ? rarities[1]
                : equipmentOptions.leftItemRarity;
            Rarity util1Rarity = equipmentOptions.util1Rarity == Rarity.NONE
                ? rarities[2]
                : equipmentOptions.util1Rarity;
            Rarity util2Rarity = equipmentOptions.util2Rarity == Rarity.NONE
                ? rarities[3]
                : equipmentOptions.util2Rarity;
            Rarity helmetRarity = equipmentOptions.helmetRarity == Rarity.NONE
                ? rarities[4]
                : equipmentOptions.helmetRarity;

            RandomItemOptions weaponRarityOptions = new RandomItemOptions(rightItemsRarity, null, false);
            RandomItemOptions weaponRarityOptions2 = new RandomItemOptions(leftItemRarity, null, false);
            RandomItemOptions utilRarityOptions = new RandomItemOptions(util1Rarity, null, false);
            RandomItemOptions utilRarityOptions2 = new RandomItemOptions(util2Rarity, null, false);
            RandomItemOptions helmetRarityOptions = new RandomItemOptions(helmetRarity, null, false);


            Predicate<GenericLootInfo> filter = null;

            // The right-weapon filter depends on the class. Sword-and-shield accepts any weapon,
            // while dual-weapon, spear and two-handed classes are limited to their weapon kind.
            // Because filter is still null at this point, each ??= acts as a plain assignment. Any
            // other type leaves filter null and passes that on to the loot table.
            switch (_fighterData.type)
            {
                case FighterTypes.SWORD_SHIELD:
                    filter = GladiatorSetup.ALLWAYS_TRUE;
                    break;
                case FighterTypes.DUAL_WEAPON:
                    filter ??= GladiatorSetup.IS_ONE_HANDED;
                    break;
                case FighterTypes.SPEAR:
                    filter ??= GladiatorSetup.IS_SPEAR;
                    break;
                case FighterTypes.TWO_HANDED:
                    filter ??= GladiatorSetup.IS_TWO_HANDED;
                    break;
            }

            // This is the same metalevel choice as the unlock replay: metalevelReference when it
            // is non-zero, otherwise the computed metalevel.
            int lootMetaLevel = _fighterData.metalevelReference != 0
                ? _fighterData.metalevelReference
                : _fighterData.GetMetaLevel(true);

            // Each slot is filled only when it is empty and the options enable it, so gear already
            // on the fighter is never replaced.
            if (_fighterData.GetItem(SlotType.RightWeapon) == null
                && equipmentOptions.generateRightItem)
            {
                EquipableItemPrefab item = GetGuaranteeItem
                    (weaponsLootTable, filter, lootMetaLevel, weaponRarityOptions);
                // If all ten draws fail, no item is added and the slot stays empty.
                if (item != null)
                {
                    _fighterData.AddItem(new EquipableItemData(item.infoPrefabPath), SlotType.RightWeapon,
                        false);
                }
            }

            if (_fighterData.GetItem(SlotType.LeftWeapon) == null
                && equipmentOptions.generateLeftItem)
            {
                Predicate<GenericLootInfo> filter2 = null;

                // Only sword-and-shield fighters get a left-hand item, drawn with the shield
                // filter. For every other class, filter2 stays null and the left slot is not
                // filled.
                switch (_fighterData.type)
                {
                    case FighterTypes.SWORD_SHIELD:
                        filter2 ??= GladiatorSetup.IS_SHIELD;
                        break;
                }

                if (filter2 != null)
                {
                    EquipableItemPrefab item = GetGuaranteeItem(weaponsLootTable,
                        filter2, lootMetaLevel, weaponRarityOptions2);
                    if (item != null)
                    {
                        _fighterData.AddItem(new EquipableItemData(item.infoPrefabPath), SlotType.LeftWeapon,
                            false);
                    }
                }
            }

            // A helmet is generated only if the fighter has the Helmet unlock and the caller did
            // not ask to avoid helmets. Candidates are limited to items the fighter can equip.
            if (_fighterData.GetItem(SlotType.Head) == null
                && _fighterData.HasUnlock(UnlockTypes.Helmet)
                && !_avoidHelmet
                && equipmentOptions.generateHelmetItem)
            {
                EquipableItemPrefab item = GetGuaranteeHelmet
                    (helmetsLootTable, r => fighterDataForLambda.CanEquip(r.GetComponent<EquipableItemPrefab>()),
                        lootMetaLevel, helmetRarityOptions);
                if (item != null)
                {
                    _fighterData.AddItem(new EquipableItemData(item.infoPrefabPath), SlotType.Head, false);
                }
            }

            //get gladiator compatible items for empty slots
            if (_fighterData.GetItem(SlotType.Utility1) == null
                && _fighterData.GetUnlockLevel(UnlockTypes.UtilSlot) >= 0
                && equipmentOptions.generateUtil1Item)
            {
                // The first utility slot needs a UtilSlot unlock level of at least 0. Items are
                // limited to ones the fighter can equip.
                EquipableItemPrefab item = GetGuaranteeItem(utils1LootTable,
                    r => fighterDataForLambda.CanEquip(r.GetComponent<EquipableItemPrefab>()), lootMetaLevel, utilRarityOptions);
                if (item != null)
                {
                    _fighterData.AddItem(new EquipableItemData(item.infoPrefabPath), SlotType.Utility1,
                        false);
                }
            }

            // The second utility slot needs a UtilSlot unlock level one step higher than the
            // first, at least 1.
            if (_fighterData.GetItem(SlotType.Utility2) == null
                && _fighterData.GetUnlockLevel(UnlockTypes.UtilSlot) >= 1
                && equipmentOptions.generateUtil2Item)
            {
                EquipableItemPrefab item = GetGuaranteeItem(utils2LootTable,
                    r => fighterDataForLambda.CanEquip(r.GetComponent<EquipableItemPrefab>()), lootMetaLevel, utilRarityOptions2);
                if (item != null)
                {
                    _fighterData.AddItem(new EquipableItemData(item.infoPrefabPath), SlotType.Utility2,
                        false);
                }
            }
        }
    }

    /// <summary>
    /// Draws up to ten times from the table, raising the loot metalevel by one after each draw. For
    /// example, starting at 5 it tries 5, 6, … and stops at the first hit, or after 14. It returns
    /// null when every draw fails or the drawn object has no EquipableItemPrefab component.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private EquipableItemPrefab GetGuaranteeItem(AutoEquipableLootTable _itemsTable, Predicate<GenericLootInfo> _itemFilter, int _lootMetaLevel,
        RandomItemOptions _options)
    {
        int attempts;
        AutoDynamicLootItem genericLootReference = null;
        const int MAX_ATTEMPTS_ITEM_GEN = 10;
        for (attempts = 0; genericLootReference == null && attempts < MAX_ATTEMPTS_ITEM_GEN; ++attempts)
        {
            genericLootReference = _itemsTable.RandomItem(_options, _lootMetaLevel, _itemFilter, false);
            ++_lootMetaLevel;
        }

        EquipableItemPrefab item = null;
        if (genericLootReference != null)
            item = genericLootReference.GetComponent<EquipableItemPrefab>();
        return item;
    }

    /// <summary>
    /// Follows the same ten-try, rising-metalevel retry as GetGuaranteeItem, but draws from a
    /// helmet loot table.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private EquipableItemPrefab GetGuaranteeHelmet(AutoHelmetLootTable _helmetTable, Predicate<GenericLootInfo> _itemFilter,
        int _lootMetaLevel,
        RandomItemOptions _options)
    {
        int attempts;
        AutoDynamicLootItem genericLootReference = null;
        const int MAX_ATTEMPTS_ITEM_GEN = 10;
        for (attempts = 0; genericLootReference == null && attempts < MAX_ATTEMPTS_ITEM_GEN; ++attempts)
        {
            genericLootReference = _helmetTable.RandomItem(_options, _lootMetaLevel, _itemFilter,
                false);
            ++_lootMetaLevel;
        }

        EquipableItemPrefab item = null;
        if (genericLootReference != null)
            item = genericLootReference.GetComponent<EquipableItemPrefab>();
        return item;
    }
    
    /// <summary>
    /// Resolves the skill behind one unlock. If the fighter already has a skill ID at that index,
    /// that skill is loaded. Otherwise the given skill is used, or, if allowed, one random skill,
    /// and a new one is added at level 0. If requested, the resolved skill is then levelled by the
    /// unlock's level. Fighters without the unlock get nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FillSkillUsingUnlocksHelper(SkillScriptableObject _skill, bool _setSkilLevelBasedOnUnlockLevel,
        UnlockTypes _unlock, int _skillIndex, bool _passive, bool _assignRandomSkillIfEmpty,
        FighterData _fighter)
    {
        SkillScriptableObject skillInstance = null;

        if (_fighter.HasUnlock(_unlock))
        {
            string skillID = _fighter.GetSkillAtIndex(_skillIndex, _passive);
            if (!string.IsNullOrEmpty(skillID))
            {
                skillInstance = LoadSkill(skillID, _passive);
            }
            else
            {
                if (_skill != null)
                {
                    skillInstance = _skill;
                }
                else if (_assignRandomSkillIfEmpty)
                {
                    // This indexes the first result directly, so GetRandomSkills must return at
                    // least one skill here.
                    skillInstance = GetRandomSkills(_passive, _fighter, 1)[0];
                }

                if (skillInstance != null
                )
                {
                    _fighter.AddNewSkill(skillInstance.ID(), _passive, 0);
                }
            }
        }
        else
        {
            skillInstance = null;
        }


        // The level-up also applies to a skill that already existed, not only to one just added.
        if (skillInstance != null && _setSkilLevelBasedOnUnlockLevel)
        {
            int skillLvl = _fighter.GetUnlockLevel(_unlock);

            _fighter.LevelUpSkill(skillInstance.ID(), _passive, skillLvl);
        }
    }

    /// <summary>
    ///     Random fighters leave out the looks of classes still coming soon.
    /// </summary>
    private bool ShouldRemoveFighterPrefab(CharacterInfo _info)
    {
        // A prefab is removed only when it has a fighter-type unlock entry and that entry's group
        // is coming soon. Prefabs with no entry are kept.
        FighterTypeUnlockSO.SerializableContent unlock = fighterTypeUnlockTable.SearchFighterUnlock(_info.visualPrefab);
        return unlock != null && fighterTypeUnlockTable.IsComingSoon(unlock.unlockGroup);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Rarity[] GetPlayerItemRarities()
    {
        // The rarities are computed on the first request and then reused. They only change when
        // UpdatePlayerItemsRaritiesForBotsGeneration runs again.
        if (playerAverageRarities == null)
        {
            UpdatePlayerItemsRaritiesForBotsGeneration();
        }

        return playerAverageRarities;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdatePlayerItemsRaritiesForBotsGeneration()
    {
        // Recomputes the cached rarities from the average item rarity of the player's best
        // fighters. Bots generated afterwards use these values.
        playerAverageRarities = GFFEquipableItemManager.Instance.GetAverageItemRarityOfBestPlayerFighters();
    }

    /// <summary>
    ///     Adds experience to the current fighter's xp.
    /// </summary>
    /// <param name="_data"> Receiver of the experience. </param>
    /// <param name="_exp"> Experience to be added. </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddExp(FighterData _data, int _exp, bool consumable = false)
    {
        // At the final level, experience is ignored and no experience event fires.
        if (IsLastLevel(_data))
        {
            return;
        }

        int totalExpNeeded = _data.GetTotalExpToNextLevel();
        // Negative amounts add nothing, but the event below still receives the original _exp
        // value.
        int newExperience = Mathf.Max(0, _exp);
        int totalExperience = _data.totalExperience + newExperience;

        // With clampExp set, a normal gain cannot exceed the total needed for the next level. For
        // example, 900 plus 300 with 1000 needed gives 1000 when clamped and 1200 when not.
        // Consumable experience is never clamped.
        if (clampExp && !consumable)
        {
            totalExperience = Mathf.Clamp(totalExperience, 0, totalExpNeeded);
        }

        // SetTotalExp takes the absolute running total, not the amount just gained.
        SetTotalExp(_data, totalExperience);

        if (OnFighterExpEvent != null)
        {
            OnFighterExpEvent(_data, _exp);
        }
    }

    /// <summary>
    ///     Sets the new fighter experience.
    /// </summary>
    /// <param name="_data"> Data of the fighter to setup. </param>
    /// <param name="_totalExp"> Total experience <b>(not relative to level!!)</b> to generate the fighter level from. </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetTotalExp(FighterData _data, int _totalExp)
    {
        if (IsLastLevel(_data))
        {
            return;
        }

        _data.ModifyXp(_totalExp);

        // Under autoLevelUp, a single call can chain several level-ups for as long as CanLevelUp
        // stays true.
        if (autoLevelUp)
        {
            while (_data.CanLevelUp())
            {
                ForceLevelUp(_data);
            }
        }
    }

    /// <summary>
    ///     Forcefully sets the update fighter <see cref="FighterData.LvlData" />, and fires the associated <see cref="OnFighterLevelUpEvent" />.
    /// </summary>
    /// <param name="_data"> Fighter to force level up. </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ForceLevelUp(FighterData _data)
    {
        // The level goes up by one inside the same rank. Moving to the next rank is done only by
        // ForcePromoteFighter.
        _data.lvlData = GetLevelData(_data.lvlData.rank, _data.lvlData.lvl + 1);

        // Each level-up restores full health, resets the paid package count, and resets training
        // lost.
        ModifyHealth(_data, 1);
        _data.heroNumberOfPackagesPayed = 0;

        instance.ResetTrainingLost(_data);

        // Grants and upgrades the unlocks of the new metalevel.
        AddUnocksAndUpgradeSkills(_data);

        // At the final level, total experience is pinned to the total for the next level.
        // Otherwise it is raised to at least the new level's threshold, taken from the hero or
        // non-hero module, and never lowered. For example, 1200 against a 1000 threshold stays
        // 1200, and 800 becomes 1000.
        if (IsLastLevel(_data))
        {
            _data.totalExperience = _data.GetTotalExpToNextLevel();
        }
        else
        {
            float totalExp;
            if (_data.type != FighterTypes.HERO)
            {
                totalExp = ExpModule.GetLevelTotalExp(_data.lvlData.metaLvl);
            }
            else
            {
                totalExp = ExpModuleHero.GetLevelTotalExp(_data.lvlData.metaLvl);
            }

            _data.totalExperience = (int) Mathf.Max(_data.totalExperience, totalExp);
        }
        
        // The event's third argument is false for a level-up and true for a promotion.
        if (OnFighterLevelUpEvent != null)
        {
            OnFighterLevelUpEvent(_data.lvlData, _data.totalExperience, false);
        }

        AchievementGladiatorsLevel.OnGladiatorLevelUp(_data);
    }

    /// <summary>
    ///     Forcefully sets the update fighter <see cref="FighterData.LvlData" />, and fires the associated <see cref="OnFighterLevelUpEvent" />.
    /// </summary>
    /// <param name="_data"> Fighter to force level up. </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ForcePromoteFighter(FighterData _data)
    {
        // Promotion changes the level data but leaves experience as it is. It does not reset
        // training lost and does not report the level-up achievement.
        _data.lvlData = GetPromotedLevel(_data.lvlData);

        ModifyHealth(_data, 1);
        _data.heroNumberOfPackagesPayed = 0;

        AddUnocksAndUpgradeSkills(_data);

        if (OnFighterLevelUpEvent != null)
        {
            OnFighterLevelUpEvent(_data.lvlData, _data.totalExperience, true);
        }
    }

    /// <summary>
    ///     Modifies the fighter using the new level parameter [also updates skills!]
    /// </summary>
    /// <param name="_data"> Fighter to update. </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddUnocksAndUpgradeSkills(FighterData _data)
    {
        // The new-unlock list is cleared first, so the IsNewUnlock check below only reflects
        // unlocks added by this call.
        _data.ClearNewUnlocksList();
        UnlockInfo.UnlockEntry[] unlocks
            = GetUnlocks(_data.initialRank, _data.lvlData.metaLvl, _data.type == FighterTypes.HERO);

        foreach (UnlockInfo.UnlockEntry unlock in unlocks)
        {
            _data.AddOrUpgradeUnlock(unlock.unlockType, unlock.value);
            // A tracking event is sent for every entry, whether it was newly added or upgraded.
            EventTracker.Instance.FeatureUnlocked(unlock.unlockType.ToString(), "Gladiator Unlock");
            //boolean method added to make sure not upgrade skills 
            // A skill unlocked for the first time starts at its base level. Only skills that
            // already existed are levelled up.
            if (_data.IsNewUnlock(unlock.unlockType))
            {
                continue;
            }

            // Passive skill unlocks 1–3 level up passive indices 0–2, and active skill unlocks 1–2
            // level up active indices 0–1. Other unlock types change no skill.
            switch (unlock.unlockType)
            {
                //passives
                case UnlockTypes.PassiveSkill1:
                    _data.LevelUpSkillByIndex(0, true);
                    break;
                case UnlockTypes.PassiveSkill2:
                    _data.LevelUpSkillByIndex(1, true);
                    break;
                case UnlockTypes.PassiveSkill3:
                    _data.LevelUpSkillByIndex(2, true);
                    break;
                //actives
                case UnlockTypes.ActiveSkill1:
                    _data.LevelUpSkillByIndex(0, false);
                    break;
                case UnlockTypes.ActiveSkill2:
                    _data.LevelUpSkillByIndex(1, false);
                    break;
            }
        }
    }

    /// <summary>
    ///     Returns whether the fighter reached the last possible level.
    /// </summary>
    /// <param name="_data"> Fighter to evaluate. </param>
    /// <returns> Whether the fighter reached the last possible level. </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsLastLevel(FighterData _data)
    {
        // Rank and level are both zero-based. For example, with 5 ranks of 10 levels, the last
        // level is rank 4, level 9.
        return _data.lvlData.rank == MAX_RANKS_PLAYER - 1 && _data.lvlData.lvl == LEVELS_PER_RANK - 1;
    }

    /// <summary>
    ///     Gets the sprite of the fighter class.
    /// </summary>
    /// <param name="_fighterType"> Type of the class. </param>
    /// <returns> The sprite to be modified at UI level. </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Sprite GetClassSprite(FighterTypes _fighterType)
    {
        Sprite spr;
        switch (_fighterType)
        {
            // ALL uses a shared sprite. Other types use their class sprite, or null when
            // GetFighterClass finds no class.
            case FighterTypes.ALL:
                spr = allFightersSprite;
                break;
            default:
                GladiatorClass gc = GetFighterClass(_fighterType);
                if (gc != null)
                    spr = gc.classSp;
                else
                    spr = null;
                break;
        }

        return spr;
    }

    /// <summary>
    ///     Sets the given fighter's health using the provided [0f-1f] normalized value.
    /// </summary>
    /// <param name="_data"> Fighter to be modified. </param>
    /// <param name="_normalizedHealth"> Health to be set to the fighter in [0f-1f] range. </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ModifyHealth(FighterData _data, float _normalizedHealth)
    {
        // Values outside the range are clamped. Mathf.Clamp01 lets NaN through, so the following
        // check turns NaN into 0.
        _data.normalizedHealth = Mathf.Clamp01(_normalizedHealth);

        if (float.IsNaN(_data.normalizedHealth))
        {
            _data.normalizedHealth = 0;
        }

        // The event fires on every health change, including the full heal on a level-up or
        // promotion.
        if (OnFighterDamageEvent != null)
        {
            OnFighterDamageEvent(_data, _data.normalizedHealth);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanPromote(FighterData _data)
    {
        int totalExpCurrent = _data.GetNeededExpToNextLevel();
        int totalExpNeeded = _data.GetRelativeExpToNextLevel();

        // Promotion is refused while the GetRelativeExpToNextLevel value still exceeds the
        // GetNeededExpToNextLevel value. Only a difference of zero or less goes on to the rank
        // check.
        int left = totalExpNeeded - totalExpCurrent;


        if (left > 0)
        {
            return false;
        }

        return CanPromote(_data.GetCurrentRank(), _data.GetMetaLevel());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanPromote(int _rank, int _metaLvl)
    {
        // Fighters in the final rank can never be promoted.
        if (_rank == MAX_RANKS_PLAYER - 1)
        {
            return false;
        }

        // Promotion is possible only at the last level of the current rank. For example, with 10
        // levels per rank, rank 2 starts at metalevel 20, so metalevel 29 gives 9 + 1 == 10 (true)
        // and metalevel 28 gives false.
        int startFighterLevel = LEVELS_PER_RANK * _rank;

        int currentFighterLevel = _metaLvl - startFighterLevel;
        return currentFighterLevel + 1 == LEVELS_PER_RANK;
    }

    /// <summary>
    ///     Returns an array of resource information based on the fighter rarity
    ///     ....and the first costPerMetalevel array item assoctiated with it!
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetFighterPrice(FighterData _data, bool _selling = false)
    {
        // The price is a single HARD_COIN entry: entry 0 of costPerMetalevel for the fighter's
        // rarity, with the rarity enum value used as the index into fighterCostsByRarity.
        var priceUI = new List<GFFResourcesCollection>();

        priceUI.Add(new GFFResourcesCollection(ResourceTypes.HARD_COIN,
            fighterCostsByRarity[(int) _data.rarity].costPerMetalevel[0]
        ));

        return priceUI.ToArray();
    }
}
