using UnityEngine;
using System.Linq;

using System;
using System.Runtime.CompilerServices;

#if UNITY_EDITOR
using GameSparks.Editor;
#endif


public partial class FighterManager : MonoBehaviour
{
    #region Fighter generation
    [MethodImpl(MethodImplOptions.NoInlining)]
    public FighterData GenerateAIFighterData(FighterTypes _type, int _metalevelReference, int _powerOrMetaLevel, bool _isMetaLevel, float _powerMultiplier = 1f, FighterPresetSO _preset = null, bool _isAI = true, int initialRank = 0, FighterGenerationOverrideFields _overrideInfo = null) 
    {
        FighterTypes type = FighterTypes.ALL;
        int metalevel = 0;
        float metalevelTweak = 0;
        FighterData result = default;

        // Overriding presets
        if (_preset == null)
            _preset = Resources.Load<FighterPresetSO>("DefaultFighterPreset");

        // ------ Initialize default values
        // Default type from _type
        type = FighterTypes.ALL;
        if (_preset.setType)
        {
            type = _preset.type;
        }
        else if (_type == FighterTypes.ALL)
        {
            var types = System.Enum.GetValues(typeof(FighterTypes));
            type = (FighterTypes)types.GetValue(UnityEngine.Random.Range(0, 4));
        }
        else
        {
            type = _type;
        }

        // Default metalevel and alTweak from power
        int power;
        metalevel = 0;
        metalevelTweak = 0;

        if (_preset.setMtlvl)
        {
            metalevel = _preset.rank * LEVELS_PER_RANK + _preset.level;
        }
        else if (_preset.setPower)
        {
            power = Mathf.RoundToInt(_preset.power * _powerMultiplier);
            metalevel = GetMetaLevelBasedOnPower(type, power, _preset.setRealPowerForDevelopment);
            metalevelTweak = GetMetalevelTweakForAI(type, power, _preset.setRealPowerForDevelopment);
        }
        else if (_isMetaLevel)
        {
            metalevel = _powerOrMetaLevel;
        }
        else
        {
            // Get metalevel based on power then override it with arguments
            metalevel = GetMetaLevelBasedOnPower(type, _powerOrMetaLevel, true);
            metalevelTweak = GetMetalevelTweakForAI(type, _powerOrMetaLevel, true);
        }

        // Generate fighter data based on a metalevel
        FighterData.LevelData data = GetLevelDataFromMetaLevel(metalevel);
        result = new FighterData(data);
        result.initialRank = initialRank;

        result.InitializeInventory();

        // ----- Overrides default values
        // Overriding with extra arguments in script
        result.type = type;

        // Overriding default values
        result.normalizedHealth = 1;
        result.isAI = _isAI;

        result.AImetalevelTweak = metalevelTweak;
        result.metalevelReference = _metalevelReference;

        // Traning settings
        if (_preset.setTraining)
        {
            result.training = UnityEngine.Random.Range(_preset.minTraining, _preset.maxTraining + 1);
        }
        else
        {
            result.training = 0;
        }

        // First validate if we are overriding names, ignore preset data if so
        if (_overrideInfo != null && _overrideInfo.OverrideName())
        {
            result.name = _overrideInfo.fighterName;
        }
        else if (_preset.setName) result.name = _preset.fighterName;

        // Setup skin & prefabs
        if (_preset.setPrefabs)
        {
            result.visualPrefab = _preset.visualPrefab;
            result.cityPrefab = _preset.cityPrefab;
            result.combatPrefab = _preset.combatPrefab;
        }


        // Setup rarity
        if (_preset.setRarity)
        {
            int randomRarity = UnityEngine.Random.Range((int)_preset.minRarity, (int)_preset.maxRarity + 1);
            result.rarity = (Rarity)randomRarity;
        }
        else
        {
            result.rarity = Rarity.R1;
        }

        // Spawn stuff from preset
        if (_preset.setRightSlot)
        {
            string rightWeaponPath = _preset.rightSlotItem != null ? _preset.rightSlotItem.infoPrefabPath : null;
            if (string.IsNullOrEmpty(rightWeaponPath) && _preset.rightSlotRandomItems != null)
            {
                var len = _preset.rightSlotRandomItems.Length;
                if (len > 0)
                {
                    var index = UnityEngine.Random.Range(0, len);
                    rightWeaponPath = _preset.rightSlotRandomItems[index].infoPrefabPath;
                }
            }
            if (!string.IsNullOrEmpty(rightWeaponPath))
                result.AddItem(new EquipableItemData(rightWeaponPath));
        }

        if (_preset.setLeftSlot)
        {
            string leftWeaponPath = _preset.leftSlotItem != null ? _preset.leftSlotItem.infoPrefabPath : null;

            if (string.IsNullOrEmpty(leftWeaponPath) && _preset.leftSlotRandomItems != null)
            {
                var len = _preset.leftSlotRandomItems.Length;
                if (len > 0)
                {
                    var index = UnityEngine.Random.Range(0, len);
                    leftWeaponPath = _preset.leftSlotRandomItems[index].infoPrefabPath;
                }
            }
            result.AddItem(new EquipableItemData(leftWeaponPath));
        }

        if (_preset.setHelmetSlot)
        {
            string helmetPath = _preset.helmetSlot != null ? _preset.helmetSlot.infoPrefabPath : null;
            if (string.IsNullOrEmpty(helmetPath) && _preset.helmetSlotRandomItems != null)
            {
                var len = _preset.helmetSlotRandomItems.Length;
                if (len > 0)
                {
                    var index = UnityEngine.Random.Range(0, len);
                    helmetPath = _preset.helmetSlotRandomItems[index].infoPrefabPath;
                }
            }
            result.AddItem(new EquipableItemData(helmetPath));
        }

        if (_preset.setUtility1Slot)
        {
            result.AddItem(new EquipableItemData(_preset.utility1Slot.infoPrefabPath));
        }

        if (_preset.setUtility2Slot)
        {
            result.AddItem(new EquipableItemData(_preset.utility2Slot.infoPrefabPath));
        }

        // Setup unlocks
        if (_preset.setUnlocks)
        {
            for (int i = 0; i < _preset.unlockLevels.Length; ++i)
            {
                var unlockType = _preset.unlockTypes[i];
                var unlockLevel = _preset.unlockLevels[i];
                // Setup random no spec data
                if (unlockLevel == -1)
                {
                    var minVal = 0;
                    var maxVal = 0;

                    switch (unlockType)
                    {
                        case UnlockTypes.ActiveSkill1:
                            maxVal = 2;
                            break;
                        case UnlockTypes.ActiveSkill2:
                            maxVal = 2;
                            break;
                        case UnlockTypes.PassiveSkill1:
                            maxVal = 2;
                            break;
                        case UnlockTypes.PassiveSkill2:
                            maxVal = 2;
                            break;
                        case UnlockTypes.PassiveSkill3:
                            maxVal = 2;
                            break;
                        case UnlockTypes.ArmorPart:
                            maxVal = 4;
                            break;
                        case UnlockTypes.UtilSlot:
                            maxVal = 1;
                            break;
                        case UnlockTypes.Aura:
                            maxVal = 0;
                            break;
                        case UnlockTypes.Helmet:
                            maxVal = 0;
                            break;
                    }

                    // Override upgrading data
                    unlockLevel = UnityEngine.Random.Range(minVal, maxVal + 1);
                }

                result.AddOrUpgradeUnlock(unlockType, unlockLevel);
            }
        }

        // Setup combat data from preset editor
        result.enemyCustomModifiers = _preset.customEnemyModifiers;

        // Setup random seed for skill generation
        result.skillGenerationSeed = UnityEngine.Random.Range(1, 9999);

        RandomCustomizationForFighterData(ref result, false, false, _preset.setSkillsAutomatically, _preset.avoidHelmet);

        // Setup premium skin configuration
        if (_preset.setPremiumSkinConfig && _preset.premiumSkinConfigsPack != null)
        {
            SkinConfigScriptableObject config = _preset.premiumSkinConfigsPack.PickRandomSkinConfigForFighter(result.visualPrefab);
            if (config != null)
            {
                SkinHSLScriptableObject resetHSL = config.skinConfig.skinHSLScriptableObject;
                if (resetHSL != null) config.skinConfig.SaveHSLConfig(resetHSL);
                result.savableSkinConfig = new SkinManager.SavableSkinConfig().GetSavableSkinConfig(config.skinConfig);
            }
        }
        else if (_preset.setSkinConfig && _preset.skinConfig != null)
        {
            SkinHSLScriptableObject resetHSL = _preset.skinConfig.skinConfig.skinHSLScriptableObject;
            if (resetHSL != null) _preset.skinConfig.skinConfig.SaveHSLConfig(resetHSL);
            result.savableSkinConfig = new SkinManager.SavableSkinConfig().GetSavableSkinConfig(_preset.skinConfig.skinConfig);
        }


        // Validate if there's any overriding data (typically used for premium)
        if (_overrideInfo != null && _overrideInfo.OverrideSkinColorConfig())
        {
            if (result.savableSkinConfig == null)
            {
                result.savableSkinConfig = new SkinManager.SavableSkinConfig();
                result.savableSkinConfig.ToggleConfigurationNeeded();
            }

            result.savableSkinConfig.PartialConfiguration(_overrideInfo.skinConfigColorOverride.skinConfig);
        }


        // Setup Skills
        int overrideActiveSkillLen = (_overrideInfo != null && _overrideInfo.OverrideActiveSkills()) ? _overrideInfo.activeSkills.Length : 0;
        int overridePassiveSkillLen = (_overrideInfo != null && _overrideInfo.OverridePassvieSkills()) ? _overrideInfo.passiveSkills.Length : 0;
        int presetActiveSkillLen = _preset.setActiveSkills ? _preset.activeSkills.Length : 0;
        int presetPassiveSkillLen = _preset.setPassiveSkills ? _preset.passiveSkills.Length : 0;

        int maxActiveSkill = Mathf.Max(overrideActiveSkillLen, presetActiveSkillLen);
        int maxPassiveSkill = Mathf.Max(overridePassiveSkillLen, presetPassiveSkillLen);

        ActiveSkillSO[] activeSkills = new ActiveSkillSO[maxActiveSkill];
        int[] activeSkillLevels = new int[maxActiveSkill];

        for (int i = 0; i < activeSkillLevels.Length; ++i)
            activeSkillLevels[i] = -1;

        PassiveSkillSO[] passiveSkills = new PassiveSkillSO[maxPassiveSkill];
        int[] passiveSkillLevels = new int[maxPassiveSkill];

        for (int i = 0; i < passiveSkillLevels.Length; ++i)
            passiveSkillLevels[i] = -1;


        // Checking if we have overrding skills
        if (_overrideInfo != null && _overrideInfo.OverrideActiveSkills())
        {
            for (int i = 0; i < _overrideInfo.activeSkills.Length; ++i)
            {
                var serializable = _overrideInfo.activeSkills[i];
                activeSkills[i] = serializable.skill;
                activeSkillLevels[i] = serializable.skillLevel;
            }
        }

        if (_overrideInfo != null && _overrideInfo.OverridePassvieSkills())
        {
            for (int i = 0; i < _overrideInfo.passiveSkills.Length; ++i)
            {
                var serializable = _overrideInfo.passiveSkills[i];
                passiveSkills[i] = serializable.skill;
                passiveSkillLevels[i] = serializable.skillLevel;
            }
        }


        // Then validate if we need to add/replace active skills using the preset
        if (_preset.setActiveSkills)
        {
            for (int i = 0; i < _preset.activeSkills.Length; ++i)
            {
                var serializable = _preset.activeSkills[i];
                if (activeSkills[i] == null)
                {
                    activeSkills[i] = serializable.skill;
                    activeSkillLevels[i] = serializable.skillLevel;
                }
            }
        }

        if (_preset.setPassiveSkills)
        {
            for (int i = 0; i < _preset.passiveSkills.Length; ++i)
            {
                var serializable = _preset.passiveSkills[i];
                if (passiveSkills[i] == null)
                {
                    passiveSkills[i] = serializable.skill;
                    passiveSkillLevels[i] = serializable.skillLevel;
                }
            }
        }

        // Skills override step
        for (int i = 0; i < activeSkills.Length; ++i)
        {
            var skill = activeSkills[i];
            if (skill != null)
            {
                int skillLevel = activeSkillLevels[i];
                result.AddNewSkill(skill.ID(), false, Mathf.Clamp(skillLevel, 0, 3)); // Skill's max level is 3
            }
        }

        for (int i = 0; i < passiveSkills.Length; ++i)
        {
            var skill = passiveSkills[i];
            if (skill != null)
            {
                int skillLevel = passiveSkillLevels[i];
                result.AddNewSkill(skill.ID(), true, Mathf.Clamp(skillLevel, 0, 3));  // Passive skill's max level is 3
            }
        }


        if (activeSkills.Length == 0 && _preset.setSkillsAutomatically)
        {
            FillSkillUsingUnlocksHelper(null, true, UnlockTypes.ActiveSkill1, 0, false, true, result);
            FillSkillUsingUnlocksHelper(null, true, UnlockTypes.ActiveSkill2, 1, false, true, result);
        }
        else
        {
            if (activeSkills.Length > 0)
            {
                var skill = activeSkills[0];
                bool setupSkill = activeSkillLevels[0] == -1;
                FillSkillUsingUnlocksHelper(skill, setupSkill, UnlockTypes.ActiveSkill1, 0, false, _preset.setSkillsAutomatically, result);
            }

            if (activeSkills.Length > 1)
            {
                var skill = activeSkills[1];
                bool setupSkill = activeSkillLevels[1] == -1;
                FillSkillUsingUnlocksHelper(skill, setupSkill, UnlockTypes.ActiveSkill2, 1, false, _preset.setSkillsAutomatically, result);
            }
            else if (_preset.setSkillsAutomatically)
            {
                FillSkillUsingUnlocksHelper(null, true, UnlockTypes.ActiveSkill2, 1, false, true, result);
            }
        }

        // Passive skills
        if (passiveSkills.Length == 0 && _preset.setSkillsAutomatically)
        {
            FillSkillUsingUnlocksHelper(null, true, UnlockTypes.PassiveSkill1, 0, true, true, result);
            FillSkillUsingUnlocksHelper(null, true, UnlockTypes.PassiveSkill2, 1, true, true, result);
            FillSkillUsingUnlocksHelper(null, true, UnlockTypes.PassiveSkill3, 2, true, true, result);
        }
        else
        {
            if (passiveSkills.Length > 0)
            {
                var skill = passiveSkills[0];
                bool setupSkill = passiveSkillLevels[0] == -1;
                FillSkillUsingUnlocksHelper(skill, setupSkill, UnlockTypes.PassiveSkill1, 0, true, _preset.setSkillsAutomatically, result);
            }

            if (passiveSkills.Length > 1)
            {
                var skill = passiveSkills[1];
                bool setupSkill = passiveSkillLevels[1] == -1;
                FillSkillUsingUnlocksHelper(skill, setupSkill, UnlockTypes.PassiveSkill2, 1, true, _preset.setSkillsAutomatically, result);
            }
            else if (_preset.setSkillsAutomatically)
            {
                FillSkillUsingUnlocksHelper(null, true, UnlockTypes.PassiveSkill2, 1, true, _preset.setSkillsAutomatically, result);
            }

            if (passiveSkills.Length > 2)
            {
                var skill = passiveSkills[2];
                bool setupSkill = passiveSkillLevels[2] == -1;
                FillSkillUsingUnlocksHelper(skill, setupSkill, UnlockTypes.PassiveSkill3, 2, true, _preset.setSkillsAutomatically, result);
            }
            else if (_preset.setSkillsAutomatically)
            {
                FillSkillUsingUnlocksHelper(null, true, UnlockTypes.PassiveSkill3, 2, true, _preset.setSkillsAutomatically, result);
            }
        }

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetMetaLevelBasedOnPower(FighterTypes _type, int _power, bool _realPower)
    {
        return Mathf.FloorToInt(GetTweakedMetalevel(_type, _power, _realPower));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetMetalevelTweakForAI(FighterTypes _type, int _power, bool _realPower)
    {
        float metalevelSource = GetTweakedMetalevel(_type, _power, _realPower);
        int metalevel = Mathf.FloorToInt(metalevelSource);
        int metalevelRoundedUp = Mathf.CeilToInt(metalevelSource);
        return Mathf.InverseLerp(metalevel, metalevelRoundedUp, metalevelSource);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private float GetTweakedMetalevel(FighterTypes _type, int _power, bool _realPower)
    {
        AnimationCurve powerTypeRelationship;
        if (_realPower)
        {
            switch (_type)
            {
                case FighterTypes.SPEAR:
                    powerTypeRelationship = powerMetalevelForEnemySpear;
                    break;
                case FighterTypes.SWORD_SHIELD:
                    powerTypeRelationship = powerMetalevelForEnemyOneHand;
                    break;
                case FighterTypes.TWO_HANDED:
                    powerTypeRelationship = powerMetalevelForEnemyTwoHands;
                    break;
                case FighterTypes.DUAL_WEAPON:
                    powerTypeRelationship = powerMetalevelForEnemyDual;
                    break;
                default:
                    powerTypeRelationship = powerMetalevelBase;
                    break;
            }
        }
        else
        {
            powerTypeRelationship = powerMetalevelBase;
        }

        return powerTypeRelationship.Evaluate(_power) - 1;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetRandomName(bool _isFemale)
    {
        string name;
        if (_isFemale)
        {
            var selectedFemaleName = femaleNames[UnityEngine.Random.Range(0, femaleNames.Length)];
            var selectedSurname = randomSurnames[UnityEngine.Random.Range(0, randomSurnames.Length)];
            name = string.Format("{0} {1}", selectedFemaleName, selectedSurname);
        }
        else
        {
            var selectedMaleName = maleNames[UnityEngine.Random.Range(0, maleNames.Length)];
            var selectedSurname = randomSurnames[UnityEngine.Random.Range(0, randomSurnames.Length)];
            name = string.Format("{0} {1}", selectedMaleName, selectedSurname);
        }

        return name;
    }

    #endregion
}
