/*
 * Finishes setting up fighter GameObjects once their prefab parts exist, works out their stats,
 * and tracks their pending async loads. InitializeMergedFighter goes through the requested prefab
 * kinds. The visual kind picks or completes a skin config and writes it back to FighterData, the
 * stats kind goes through InitializeFighterStats, and the city and combat kinds hand the data to
 * their components; sounds and the animator avatar are set last. Stats are built in layers: base
 * initialization, rarity and class multipliers with elo scaling, then item, global-bonus and
 * passive-skill modifiers for player fighters, or custom modifiers for AI ones. Async requests
 * live in coroutineDict, keyed by fighter id plus prefab type names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FighterManager : MonoBehaviour
{
    /// <summary>
    /// Prefab kinds are handled in array order, so isCombat ends up with the value set by the last
    /// CITY or COMBAT entry. Each requested kind needs its matching components on _fighter.
    /// </summary>
    private void InitializeMergedFighter(GameObject _fighter, FighterData _data, Dictionary<StatType, float> _statBonus, params FIGHTER_PREFABS[] _prefabTypes)
    {
        bool hasVisual = false;
        bool isCombat = false;

        foreach (FIGHTER_PREFABS prefabType in _prefabTypes)
        {
            if (prefabType == FIGHTER_PREFABS.VISUAL)
            {
                hasVisual = true;
                FighterVisualAspectConfigurator configurator = _fighter.GetComponent<FighterVisualAspectConfigurator>();

                // Heroes never get a generated skin here. Other fighters get one only when no
                // saved config exists or the saved one is flagged as needing end configuration.
                if (_data.savableSkinConfig == null || _data.savableSkinConfig.endConfigurationNeeded)
                {
                    if (_data.type != FighterTypes.HERO)
                    {
                        // The skin source comes from the rarity config: random, fixed or premium.
                        // When the character info or the rarity config is missing, a random skin
                        // is generated instead.
                        CharacterInfo info = GetFighterInfo(_data.type, _data.visualPrefab, _data.cityPrefab, _data.combatPrefab, false);
                        SkinManager.SkinConfig skinConfig = null;
                        if (info != null)
                        {
                            CharacterInfo.RarityVisualConfigs rarityConfig = info.GetConfigForRarity(_data.rarity, true);
                            if (rarityConfig != null)
                            {
                                if (rarityConfig.raritySkinConfig == RaritySkinConfigs.RANDOM)
                                {
                                    skinConfig = configurator.GenerateRandomSkinConfig();
                                }
                                else if (rarityConfig.raritySkinConfig == RaritySkinConfigs.FIXED)
                                {
                                    skinConfig = configurator.RandomFixedSkinConfig();
                                }
                                else if (rarityConfig.raritySkinConfig == RaritySkinConfigs.PREMIUM)
                                {
                                    skinConfig = configurator.RandomPremiumSkinConfig();
                                }
                            }
                            else
                            {
                                skinConfig = configurator.GenerateRandomSkinConfig();
                            }
                        }
                        else
                        {
                            skinConfig = configurator.GenerateRandomSkinConfig();
                        }

                        // A missing config is created from skinConfig, while a flagged one is
                        // completed in place. Either way the result is stored on _data, so later
                        // calls reuse it.
                        if (_data.savableSkinConfig == null)
                        {
                            _data.savableSkinConfig = new SkinManager.SavableSkinConfig().GetSavableSkinConfig(skinConfig);
                        }
                        else if (_data.savableSkinConfig != null && _data.savableSkinConfig.endConfigurationNeeded)
                        {
                            _data.savableSkinConfig.EndConfiguration(skinConfig);
                        }
                    }
                }

                // Equipped items are switched off while the skin is applied and switched back on
                // afterwards. The head item is passed along to ApplySkinConfig.
                if (_data.savableSkinConfig != null && _data.type != FighterTypes.HERO)
                {
                    FighterEquipment equipment = _fighter.GetComponent<FighterEquipment>();
                    EquipableItem headItem = equipment.GetItem(SlotType.Head);
                    equipment.ToggleEquipableItems(false);
                    configurator.ApplySkinConfig(_data.savableSkinConfig.GetSkinConfig(), headItem);
                    equipment.ToggleEquipableItems(true);
                }

                BlinkController blinkController = _fighter.GetComponent<BlinkController>();
                if (blinkController != null)
                {
                    blinkController.Initialize();
                }

                // Inactive renderers are excluded. Active renderers whose name contains "Skin" get
                // _DamageRange from normalized health clamped to 0.1..1, so 0.05 health gives 0.1
                // and 0.6 gives 0.6.
                SkinnedMeshRenderer[] renderers = _fighter.GetComponentsInChildren<SkinnedMeshRenderer>(false);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i].name.Contains("Skin"))
                    {
                        renderers[i].materials[0].SetFloat("_DamageRange", Mathf.Clamp(_data.normalizedHealth, 0.1f, 1f));
                    }
                }

                if (_data.HasUnlock(UnlockTypes.Aura, -1))
                {
                    _fighter.GetComponent<FighterEquipment>().InitParticles();
                }
            }

            if (prefabType == FIGHTER_PREFABS.STATS)
            {
                // Passing -1 for training makes the overload derive progress from _data.training.
                InitializeFighterStats(_fighter.GetComponent<FighterStatsMonobehaviourWrapper>().fighterStats, _data, _data.GetMetaLevel(false), _statBonus, -1f);
            }

            if (prefabType == FIGHTER_PREFABS.CITY)
            {
                _fighter.GetComponent<CityFighter>().Initialize(_data);
                _fighter.GetComponent<FighterCityController>().Initialize();
                isCombat = false;
            }

            if (prefabType == FIGHTER_PREFABS.COMBAT)
            {
                _fighter.GetComponent<AbstractFighter>().Data = _data;
                isCombat = true;
            }
        }

        // Sounds load only when a visual part was handled. If COMBAT came after CITY in the array,
        // combat sounds are loaded instead of city sounds.
        if (hasVisual)
        {
            if (isCombat)
            {
                _fighter.GetComponent<FighterSoundsConfigurator>().LoadCombatSounds(_fighter.GetComponent<AbstractFighterFXAndSound>());
            }
            else
            {
                _fighter.GetComponent<FighterSoundsConfigurator>().LoadCitySounds(_fighter.GetComponent<FighterCityController>());
            }
        }

        // This runs whatever kinds were requested. The avatar comes from the visual configurator,
        // and the animator is enabled only after the avatar is set.
        Animator animator = _fighter.GetComponent<Animator>();
        FighterVisualAspectConfigurator visualConfigurator = _fighter.GetComponent<FighterVisualAspectConfigurator>();
        if (animator != null && visualConfigurator != null)
        {
            animator.avatar = _fighter.GetComponent<FighterVisualAspectConfigurator>().avatar;
            animator.enabled = true;
        }
    }

    /// <summary>
    /// A _training of -1 means "use saved progress". For example, training 5 with maxTraining 10
    /// gives 0.5; the float cast keeps the division from being integer division.
    /// </summary>
    public void InitializeFighterStats(FighterStats _stats, FighterData _data, int _metaLevel, Dictionary<StatType, float> _bonus, float _training = -1f)
    {
        // EloModifier must be set before the base overload runs, because ApplyEloModifer reads it
        // while scaling base values.
        _stats.EloModifier = _data.m_eloModifier;
        float trainingProgress = _training != -1f ? _training : (float)_data.training / maxTraining;
        InitializeFighterStats(_stats, _metaLevel, _data.rarity, trainingProgress, _data.isAI, _data.AImetalevelTweak, _data.type == FighterTypes.HERO);

        // Player fighters get item stats (heroes excepted), global bonuses and city passive
        // skills, in that order. AI fighters skip all of these.
        if (!_data.isAI)
        {
            if (_data.type != FighterTypes.HERO)
            {
                foreach (EquipableItemData itemData in _data.GetAllItems())
                {
                    // Each item's stat modifiers are registered at that item's level.
                    EquipableItemDefinition definition = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(itemData.objPath).equipmentInfo;
                    _stats.RegisterStatsModifiers(definition.stats, itemData.level);
                }
            }

            // Only stats present in baseStats are checked. A bonus of 0.15 becomes a
            // multiplicative 1.15, and missing or zero bonuses add nothing.
            if (_bonus != null)
            {
                foreach (FighterStatSO.SerializableFighterStat baseStat in _stats.baseStats)
                {
                    float bonus = 0f;
                    if (_bonus.ContainsKey(baseStat.stat.statType))
                    {
                        bonus = _bonus[baseStat.stat.statType];
                    }
                    if (bonus != 0f)
                    {
                        FighterStats.StatEntry entry = _stats.GetStat(baseStat.stat.statType);
                        entry.AddMultiplicativeModifier(1f + bonus);
                    }
                }
            }

            foreach (KeyValuePair<string, int> passiveSkill in _data.passiveSkills)
            {
                // The as-cast gives null for skills that are not passive. Those skills, and ones
                // not applied on the city event, are skipped.
                PassiveSkillSO skill = Instance.LoadSkill(passiveSkill.Key, true) as PassiveSkillSO;
                if (skill == null || skill.applyEvent != PassiveSkillSO.APPLY_EVENT.OnCity)
                {
                    continue;
                }

                PassiveActionController action = skill.GetAcion(passiveSkill.Value).LoadAction() as PassiveActionController;
                // The skill's level (the dictionary value) selects its action and modifier set.
                // Modifiers are registered only if the action allows the fighter in the city.
                if (action != null && action.CanApplyActionForCity(_data))
                {
                    FighterStatModifierSO.SerializableFighterStatModifier[] modifiers = skill.GetStatsModifiers(passiveSkill.Value);
                    if (modifiers != null && modifiers.Length > 0)
                    {
                        foreach (FighterStatModifierSO.SerializableFighterStatModifier modifier in modifiers)
                        {
                            _stats.RegisterStatModifier(modifier, 0);
                        }
                    }
                }
            }
        }
        else if (_data.enemyCustomModifiers != null && _data.enemyCustomModifiers.Length > 0)
        {
            // AI fighters receive only their enemy-specific modifiers, each registered at level 0.
            foreach (FighterStatModifierSO.SerializableFighterStatModifier modifier in _data.enemyCustomModifiers)
            {
                _stats.RegisterStatModifier(modifier, 0);
            }
        }
    }

    /// <summary>
    /// For AI, base stat definitions are swapped for statsForAI before Initialize, so the AI curves
    /// drive the base values. A rarity index past modifiersByRarity returns right after Initialize,
    /// with no rarity, class or elo scaling.
    /// </summary>
    public void InitializeFighterStats(FighterStats _stats, int _metalvl, Rarity _rarity, float _trainingProgress = 0f, bool _isIA = false, float _metalvlTweak = 0f, bool _isHero = false)
    {
        if (_isIA)
        {
            foreach (FighterStatSO statSO in statsForAI)
            {
                FighterStatSO.SerializableFighterStat baseStat = _stats.GetBaseStat(statSO.statType);
                baseStat.stat = statSO;
            }
        }

        _stats.Initialize(_metalvl, GetMaxMetalevel(false), _trainingProgress, _metalvlTweak);

        if ((int)_rarity >= modifiersByRarity.Length)
        {
            return;
        }

        FighterStatModifierSO.SerializableFighterStatModifier[] modifiers = modifiersByRarity[(int)_rarity].modifiers;
        for (int i = 0; i < modifiers.Length; i++)
        {
            FighterStatModifierSO.SerializableFighterStatModifier modifier = modifiers[i];
            FighterStatSO.SerializableFighterStat baseStat = _stats.GetBaseStat(modifier.GetStatType());
            FighterStats.StatEntry entry = _stats.GetStat(modifier.GetStatType());

            float classModifier = baseStat.modiferByClass;
            // The rarity modifier is read at level 0; the class modifier comes from the base stat.
            float rarityModifier = modifier.GetValue(0);

            // The deviations add rather than multiply. For rarity 1.2 and class 1.1, a non-hero
            // gets 1 + 0.2 + 0.1 = 1.3, not 1.32, while a hero ignores rarity and gets 1.1.
            float multiplier = 1f;
            if (!_isHero)
            {
                multiplier = 1f + (rarityModifier - 1f) + (classModifier - 1f);
            }
            else
            {
                multiplier = 1f + (classModifier - 1f);
            }

            float finalBaseValue = entry.BaseValue * multiplier;
            finalBaseValue = ApplyEloModifer(finalBaseValue, _stats, entry.Stat.statType);
            // The scaled value replaces the entry's base value, so calling this twice on the same
            // stats would scale again.
            entry.HackBaseValue(finalBaseValue);
        }
    }

    /// <summary>
    /// With EloModifier 0.8 and weight 0.5, the factor is Lerp(1, 0.8, 0.5) = 0.9. A value of 100
    /// becomes 90, and weight 0 leaves it unchanged.
    /// </summary>
    private float ApplyEloModifer(float finalBaseValue, FighterStats stats, StatType statType)
    {
        if (stats.EloModifier == 1f)
        {
            return finalBaseValue;
        }

        float weight = GetEloStatWeight(statType);
        return Mathf.Lerp(1f, stats.EloModifier, weight) * finalBaseValue;
    }

    /// <summary>
    /// Returns 0 when there is no weight table or no entry for the stat. If several entries match,
    /// the last one wins.
    /// </summary>
    public float GetEloStatWeight(StatType statType)
    {
        float weight = 0f;
        if (m_eloStatWeights == null)
        {
            return weight;
        }

        for (int i = 0; i < m_eloStatWeights.Length; i++)
        {
            if (m_eloStatWeights[i].m_statType == statType)
            {
                weight = m_eloStatWeights[i].m_weight;
            }
        }
        return weight;
    }

    /// <summary>
    /// Returns new power minus current power, so a positive result means the item raises power. It
    /// briefly swaps the item in the fighter's data: it removes the slot's current item, adds the
    /// new one, rebuilds stats on a clone, then removes the new item and puts the old one back.
    /// </summary>
    public int IsFighterBetterEquipped(FighterData _fighterData, FighterStats _stats, EquipableItemDefinition _newItemDefinition, EquipableItemData _newItemData)
    {
        int currentPower = _stats.GetPower(false);
        FighterStats newStats = _stats.Clone();

        EquipableItemData currentItem = _fighterData.GetItem(_newItemDefinition.slotType);
        if (currentItem != null)
        {
            _fighterData.RemoveItem(currentItem);
        }

        _fighterData.AddItem(_newItemData, _newItemDefinition.slotType, false);
        // The global bonus is computed from the cloned stats, so the comparison uses the same
        // bonus path as normal initialization.
        Dictionary<StatType, float> statBonus = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(newStats);
        InitializeFighterStats(newStats, _fighterData, _fighterData.GetMetaLevel(false), statBonus, -1f);
        int newPower = newStats.GetPower(false);
        _fighterData.RemoveItem(_newItemData);

        if (currentItem != null)
        {
            _fighterData.AddItem(currentItem);
        }

        return newPower - currentPower;
    }

    /// <summary>
    /// A null, empty or unknown id does nothing. A known request's coroutine is killed before its
    /// entry is removed.
    /// </summary>
    public void RemoveAsyncRequest(string _asyncId)
    {
        if (string.IsNullOrEmpty(_asyncId))
        {
            return;
        }

        if (coroutineDict.ContainsKey(_asyncId))
        {
            coroutineDict[_asyncId].Kill();
            coroutineDict.Remove(_asyncId);
        }
    }

    /// <summary>
    /// Clear runs after the loop, so the dictionary is never changed while it is being enumerated.
    /// </summary>
    public void RemoveAllAsyncRequest()
    {
        foreach (KeyValuePair<string, FighterCoroutine> request in coroutineDict)
        {
            request.Value.Kill();
        }
        coroutineDict.Clear();
    }

    /// <summary>
    /// Fighter "abc" with VISUAL then STATS gives "abc-VISUAL-STATS". Since order matters, the same
    /// kinds in a different order give a different id.
    /// </summary>
    private string GetAsyncId(string _fighterId, FIGHTER_PREFABS[] _prefabTypes)
    {
        string asyncId = _fighterId;
        foreach (FIGHTER_PREFABS prefabType in _prefabTypes)
        {
            asyncId = asyncId + "-" + prefabType.ToString();
        }
        return asyncId;
    }

    /// <summary>
    /// A linear membership test over the requested kinds.
    /// </summary>
    private bool IsPrefabRequested(FIGHTER_PREFABS _prefabType, FIGHTER_PREFABS[] _prefabTypes)
    {
        foreach (FIGHTER_PREFABS prefabType in _prefabTypes)
        {
            if (prefabType == _prefabType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only while coroutineDict still holds the id, which means until RemoveAsyncRequest or
    /// RemoveAllAsyncRequest drops it.
    /// </summary>
    public bool IsRequesting(string _asyncId)
    {
        if (string.IsNullOrEmpty(_asyncId))
        {
            return false;
        }
        if (coroutineDict.ContainsKey(_asyncId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The name is appended as given, so "Knight" gives "Fighters/Visual/Knight"; the combat and
    /// city helpers follow the same pattern.
    /// </summary>
    public string GetVisualPrefabPath(string _visualPrefab)
    {
        return "Fighters/Visual/" + _visualPrefab;
    }

    public string GetCombatPrefabPath(string _combatPrefab)
    {
        return "Fighters/Combat/" + _combatPrefab;
    }

    public string GetCityPrefabPath(string _cityPrefab)
    {
        return "Fighters/City/" + _cityPrefab;
    }
}
