/*
 * Copies components from a fighter prefab onto another object, and looks up per-class defaults,
 * unlock tables and skill assets for fighters. Unlock entries for a meta level come from a common
 * or hero table plus a table picked by initial rank. GenerateRandomSetOfSkillsToSelect scans those
 * entries to find which skill slot is offered, then takes the offer from saved pending skills,
 * from the fighter's fixed skill list, or from GetRandomSkills. GenerateFixedSkills fills the
 * fixed lists in pairs, and GetFixedSkills maps a roll index to one pair. Random draws reseed
 * UnityEngine.Random from the fighter's seed and then restore the global state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class FighterManager : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void MergePrefabs(GameObject _receiver, GameObject _sender, bool _destroySender = true)
    {
        // A null receiver or sender ends the call with nothing changed.
        if (_receiver == null) { return; }

        // If the sender is empty, why bother with any of this?
        if (_sender == null) { return; }

        // Instantiate
        _sender = Instantiate(_sender);

        // Loop through all the components on the sender
        var behaviours = _sender.GetComponents<Behaviour>();
        // Rigidbody is a Component but not a Behaviour, so this loop never sees it; it is handled
        // separately further down.
        for (int i = 0; i < behaviours.Length; i++)
        {
            var behaviour = behaviours[i];

            // Don't copy the animator or the stats component
            var behaviourType = behaviour.GetType();
            // Animator and the stats wrapper are skipped here because the special cases below add
            // and fill them on the receiver.
            if (behaviourType == typeof(Animator) || behaviourType == typeof(FighterStatsMonobehaviourWrapper)) { continue; }

            // Try to find that component on the receiver. If it doesn't exist, add it
            var component = _receiver.GetComponent(behaviourType) as Behaviour;
            if (component == null) { component = _receiver.AddComponent(behaviourType) as Behaviour; }
            component.enabled = behaviour.enabled;

            // Copy every public field
            var fields = behaviourType.GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                var field = fields[j];
                field.SetValue(component, field.GetValue(behaviour));
            }
        }

        // Special case for the animator
        var senderAnimator = _sender.GetComponent<Animator>();
        if (senderAnimator != null)
        {
            var receiverAnimator = _receiver.AddComponent<Animator>();
            receiverAnimator.runtimeAnimatorController = senderAnimator.runtimeAnimatorController;
            receiverAnimator.avatar = senderAnimator.avatar;
            receiverAnimator.applyRootMotion = senderAnimator.applyRootMotion;
            receiverAnimator.cullingMode = senderAnimator.cullingMode;
        }

        // Special case for the rb
        var senderRb = _sender.GetComponent<Rigidbody>();
        if (senderRb != null)
        {
            var receiverRb = _receiver.AddComponent<Rigidbody>();
            receiverRb.useGravity = senderRb.useGravity;
            receiverRb.isKinematic = senderRb.isKinematic;
        }

        // Special case for the audiosource
        var senderAudio = _sender.GetComponent<AudioSource>();
        var receiverAudio = _receiver.GetComponent<AudioSource>();
        // The AudioSource is a Behaviour, so the loop above has already added it to the receiver
        // when the sender had one; this step only copies two properties that GetFields does not
        // reach.
        if (senderAudio != null && receiverAudio != null)
        {
            receiverAudio.spatialBlend = senderAudio.spatialBlend;
            receiverAudio.outputAudioMixerGroup = senderAudio.outputAudioMixerGroup;
        }

        // Special case for the stats
        var senderStats = _sender.GetComponent<FighterStatsMonobehaviourWrapper>();
        if (senderStats != null)
        {
            // Add the component and clone
            var receiverStats = _receiver.AddComponent<FighterStatsMonobehaviourWrapper>();
            // The receiver gets the result of Clone() rather than the sender's fighterStats object
            // itself.
            receiverStats.fighterStats = senderStats.fighterStats.Clone();
        }

        // Destroy the sender
        Destroy(_sender);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool IsMethodInIgnoreList(string _methodName)
    {
        // Linear scan using string ==, which is an ordinal, case-sensitive comparison; the first
        // match returns true.
        for (int i = 0; i < MERGE_IGNORE_METHODS.Length; i++)
        {
            if (MERGE_IGNORE_METHODS[i] == _methodName) { return true; }
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetDefaultItem(FighterTypes _fighterType, SlotType _slotType)
    {
        // An unknown class, or any slot other than the left weapon, right weapon or head, falls
        // through to an empty string.
        GladiatorClass fighter = GetFighterClass(_fighterType);

        if (fighter != null)
        {
            switch (_slotType)
            {
                case SlotType.LeftWeapon:
                    return fighter.defaultLeftWeapon;
                case SlotType.RightWeapon:
                    return fighter.defaultRightWeapon;
                case SlotType.Head:
                    return fighter.defaultHelmet;
            }
        }
        return string.Empty;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public WeaponCatchingTypes GetCatchingType(FighterTypes _fighterType)
    {
        GladiatorClass fighter = GetFighterClass(_fighterType);

        if (fighter != null)
        {
            return fighter.catchingType;
        }

        // NO_WEAPONS is the fallback when no class is found for the fighter type.
        return WeaponCatchingTypes.NO_WEAPONS;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public UnlockInfo.UnlockEntry[] GetUnlocks(int _initialRank, int _metaLevel, bool isHero = false)
    {
        List<UnlockInfo.UnlockEntry> unlockEntries = new List<UnlockInfo.UnlockEntry>();

        // Common entries (hero entries when isHero) are added first and rank-specific entries
        // after them, so callers that let later entries win see the rank table's entries last.
        UnlockInfo.UnlockEntry[] unlocksCommon = new UnlockInfo.UnlockEntry[0];

        if (!isHero)
        {
            unlocksCommon = UnlockInfo.SearchUnlockForMetaLevel(commonUnlocksTable.unlocks, _metaLevel);
        }
        else
        {
            unlocksCommon = UnlockInfo.SearchUnlockForMetaLevel(heroUnlocksTable.unlocks, _metaLevel);
        }
        if (unlocksCommon != null)
        {
            unlockEntries.AddRange(unlocksCommon);
        }

        if (!isHero)
        {
            // The rank table is picked by _initialRank, as an index into unlocksTables, or into
            // heroUnlocksTables for heroes.
            UnlocksTableSO unlocksTable = GetUnlocksTable(_initialRank);
            UnlockInfo.UnlockEntry[] generalUnlocks = UnlockInfo.SearchUnlockForMetaLevel(unlocksTable.unlocks, _metaLevel);

            if (generalUnlocks != null)
            {
                unlockEntries.AddRange(generalUnlocks);
            }
        }
        else
        {
            UnlocksTableSO unlocksTable = GetUnlocksTable(_initialRank, true);
            UnlockInfo.UnlockEntry[] generalUnlocks = UnlockInfo.SearchUnlockForMetaLevel(unlocksTable.unlocks, _metaLevel);

            if (generalUnlocks != null)
            {
                unlockEntries.AddRange(generalUnlocks);
            }
        }

        return unlockEntries.ToArray();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Sprite GetUnlockTypeIcon(UnlockTypes _unlockType)
    {
        // The first entry in unlockIcons with a matching type wins; no match returns null.
        Sprite icon = null;

        foreach (UnlockTypeIcon unlockTypeIcon in unlockIcons)
        {
            if (unlockTypeIcon.unlockType == _unlockType)
            {
                icon = unlockTypeIcon.icon;
                break;
            }
        }

        return icon;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetUnlockLevel(int _initialRank, UnlockTypes _type, int _value = 0)
    {
        // Returns -1 when the type and value are found in neither table. The common table is
        // searched before the rank table, so a match in both gives the common table's level.
        int unlockMetaLevel = -1;

        unlockMetaLevel = UnlockInfo.GetUnlockLevel(commonUnlocksTable.unlocks, _type, _value);
        if (unlockMetaLevel != -1) return unlockMetaLevel;

        UnlocksTableSO unlocksTable = GetUnlocksTable(_initialRank);
        unlockMetaLevel = UnlockInfo.GetUnlockLevel(unlocksTable.unlocks, _type, _value);

        if (unlockMetaLevel != -1) return unlockMetaLevel;
        else return -1;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public UnlocksTableSO GetUnlocksTable(int _initialRank, bool _isHero = false)
    {
        // _initialRank is a direct index into the table array; a rank at or past the array's
        // length returns null.
        if (!_isHero && _initialRank < unlocksTables.Length)
        {
            return unlocksTables[_initialRank];
        }
        else if (_isHero && _initialRank < heroUnlocksTables.Length)
        {
            return heroUnlocksTables[_initialRank];
        }
        return null;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkillScriptableObject[] GetRandomSkills(bool _passive, FighterData _fighter, int _quantityOfSkills, bool _reduceChance = true, List<string> previouslyRandomlyGeneratedSkills = null)
    {
        // While the tutorial is active and its LevelUpTutorial step is not done, the first call
        // returns firstTwoSkills whatever _quantityOfSkills is, and sets generatedTwoFirstSkills
        // so this happens only once.
        bool generatingTutorialSkills = Tutorial.Instance != null && Tutorial.Instance.IsActive() && !Tutorial.Instance.isTutorialDone<LevelUpTutorial>();
        if (generatingTutorialSkills && !generatedTwoFirstSkills)
        {
            generatedTwoFirstSkills = true;
            return firstTwoSkills;
        }

        SkillScriptableObject[] skills = new SkillScriptableObject[_quantityOfSkills];

        AutoStaticLootTable skillsLootTable = null;
        
        HashSet<string> availableSkills = new HashSet<string>();
        List<string> alreadyPopped = new List<string>();
        Predicate<GenericLootInfo> exceptionHandling = null;

        CharacterInfo info = GetFighterInfo(_fighter.type, _fighter.visualPrefab, _fighter.cityPrefab, _fighter.combatPrefab, false);
        // If the first lookup returns null, it is retried with the last argument true; if both
        // return null, the method returns null.
        if (info == null) info = GetFighterInfo(_fighter.type, _fighter.visualPrefab, _fighter.cityPrefab, _fighter.combatPrefab, true);
        if (info == null) return null;

        int offset = 0;

        if (_passive)
        {
            // The offset counts owned plus fixed skills of the chosen kind, so the seeds shift as
            // the fighter gains skills. For example, with seed 100, one owned and four fixed
            // active skills, two draws use seeds 105 and 106.
            offset = _fighter.passiveSkills.Count + _fighter.fixedPassiveSkills.Count;
            skillsLootTable = Resources.Load<AutoStaticLootTable>("LootTables/AutoLootTablePassiveSkills");

            if (info.availablePassiveSkills.Count > 0)
            {
                // The pool starts as every skill the class allows and then loses either the
                // caller's exclusion list or, when that list is null, the skills the fighter
                // already owns.
                availableSkills.UnionWith(info.availablePassiveSkills.ConvertAll(s => s.ID));

                if (previouslyRandomlyGeneratedSkills != null)
                    availableSkills.ExceptWith(previouslyRandomlyGeneratedSkills);
                else
                    availableSkills.ExceptWith(_fighter.passiveSkills.Keys);

                exceptionHandling = (GenericLootInfo item) => availableSkills.Contains(item.ID);
            }
            else exceptionHandling = (GenericLootInfo item) => false;
        }
        else
        {
            offset = _fighter.activeSkills.Count + _fighter.fixedActiveSkills.Count;
            skillsLootTable = Resources.Load<AutoStaticLootTable>("LootTables/AutoLootTableActiveSkills");

            availableSkills.UnionWith(info.availableActiveSkills.ConvertAll(s => s.ID));

            if (previouslyRandomlyGeneratedSkills != null)
                availableSkills.ExceptWith(previouslyRandomlyGeneratedSkills);
            else
                availableSkills.ExceptWith(_fighter.activeSkills.Keys);

            // Each lambda captures the availableSkills set itself, so the removals made inside the
            // loop below also apply to later draws.
            exceptionHandling = (GenericLootInfo item) => availableSkills.Contains(item.ID);
        }

        // The global Random state is saved here and restored after the loop, so reseeding for
        // deterministic picks does not change random numbers drawn elsewhere.
        var state = UnityEngine.Random.state;
        for (int i = 0; i < _quantityOfSkills; i++)
        {
            int seed = _fighter.GetSkillGenerationSeed() + offset + i;
            UnityEngine.Random.InitState(seed);

            StaticLootItem item = skillsLootTable.RandomItem(RandomItemOptions.DEFAULT, -1F, exceptionHandling, _reduceChance);
            skills[i] = LoadSkill(item.ID, _passive);
            
            alreadyPopped.Add(item.ID);
            // Removing each drawn ID from the pool stops the same skill from being drawn twice in
            // one call.
            availableSkills.ExceptWith(alreadyPopped);
        }
        UnityEngine.Random.state = state;

        return skills;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkillScriptableObject LoadSkill(string _skillScriptableObjectName, bool _passive = false)
    {
        string path = string.Empty;
        if (_passive)
        {
            // The path is the folder constant followed by the name. Resources.Load returns null
            // when nothing is at the path, and the as cast gives null when the asset is not a
            // SkillScriptableObject.
            path = PASSIVE_SKILLS_FOLDER + _skillScriptableObjectName;
        }
        else
        {
            path = ACTIVE_SKILLS_FOLDER + _skillScriptableObjectName;
        }

        return Resources.Load(path) as SkillScriptableObject;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<SkillScriptableObject> GetActiveSkills(FighterData fighter)
    {
        List<SkillScriptableObject> skills = new List<SkillScriptableObject>();
        // Keys whose asset is missing from the active folder are skipped, so the result can be
        // shorter than activeSkills; order follows the dictionary's enumeration.
        foreach (var skill in fighter.activeSkills)
        {
            var loadedSkill = Instance.LoadSkill(skill.Key, false);
            if (loadedSkill != null)
            {
                skills.Add(loadedSkill);
            }
        }
        return skills;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GenerateRandomSetOfSkillsToSelect(FighterData _fighter, bool _pending, out SkillScriptableObject[] _skills, out int _skillLevel, out bool _active, UnlockInfo.UnlockEntry _forcedUnlock = null)
    {        
        int metaLevel = _fighter.GetMetaLevel(false);

        bool noForcedUnlock = true;
        UnlockInfo.UnlockEntry[] unlockEntries = null;
        // A forced unlock replaces the meta-level lookup and also turns off both reading and
        // saving of pending skills further down.
        if (_forcedUnlock == null) unlockEntries = Instance.GetUnlocks(_fighter.initialRank, metaLevel);
        else
        {
            noForcedUnlock = false;
            unlockEntries = new UnlockInfo.UnlockEntry[] { _forcedUnlock };
        }

        _active = false;
        bool skillSlotAvailable = false;
        SkillScriptableObject[] skills = null;

        int skillLevel = 0;
        int skillsRollIndex = 0;
        // Each matching entry overwrites the slot settings, so the last skill unlock in the array
        // decides the offer. Roll indices 0 and 1 are the two active slots, and 2 to 4 are the
        // passive slots.
        for (int i = 0; i < unlockEntries.Length; i++)
        {
            var unlock = unlockEntries[i];

            // Starting skills
            if (unlock.unlockType == UnlockTypes.ActiveSkill1)
            {
                skillsRollIndex = 0;
                skillLevel = unlock.value;
                _active = true;
                skillSlotAvailable = _fighter.activeSkills.Count == 0;
            }
            else if (unlock.unlockType == UnlockTypes.ActiveSkill2)
            {
                skillsRollIndex = 1;
                skillLevel = unlock.value;
                _active = true;
                // A slot counts as available while the fighter has fewer skills of that kind than
                // the slot number; for example, ActiveSkill2 with one owned active skill gives 1
                // <= 1, so it is available.
                skillSlotAvailable = _fighter.activeSkills.Count <= 1;
            }
            else if (unlock.unlockType == UnlockTypes.PassiveSkill1)
            {
                skillsRollIndex = 2;
                skillLevel = unlock.value;
                _active = false;
                skillSlotAvailable = _fighter.passiveSkills.Count == 0;
            }
            else if (unlock.unlockType == UnlockTypes.PassiveSkill2)
            {
                skillsRollIndex = 3;
                skillLevel = unlock.value;
                _active = false;
                skillSlotAvailable = _fighter.passiveSkills.Count <= 1;
            }
            else if (unlock.unlockType == UnlockTypes.PassiveSkill3)
            {
                skillsRollIndex = 4;
                skillLevel = unlock.value;
                _active = false;
                skillSlotAvailable = _fighter.passiveSkills.Count <= 2;
            }
        }

        if (!skillSlotAvailable && !_pending)
        {
            // skills is still null here, so this path returns false with _skills null and the
            // level of the last matching unlock.
            _skills = skills;
            _skillLevel = skillLevel;
            return _skills != null;
        }

        Dictionary<string, string[]> allPendingSkills = GameFSM.gameData.GetAllPendingSkills();
        if (noForcedUnlock && allPendingSkills.ContainsKey(_fighter.id))
        {
            // Saved pending choices are restored as they were, with the level stored alongside
            // them rather than the level from the unlock entry.
            string[] pendingSkills = GameFSM.gameData.GetPendingSkills(_fighter.id);
            skills = new SkillScriptableObject[pendingSkills.Length];

            skillLevel = GameFSM.gameData.GetPendingSkillsLevel();
            for (int i = 0; i < pendingSkills.Length; i++)
            {
                // Each ID is looked up first in the folder for the current kind and then in the
                // other one; a hit only in the other folder flips _active to match.
                if (_active)
                {
                    skills[i] = Instance.LoadSkill(pendingSkills[i], false);
                    if (skills[i] == null)
                    {
                        skills[i] = Instance.LoadSkill(pendingSkills[i], true);
                        if (skills[i] != null) _active = false;
                    }
                }
                else
                {
                    skills[i] = Instance.LoadSkill(pendingSkills[i], true);
                    if (skills[i] == null)
                    {
                        skills[i] = Instance.LoadSkill(pendingSkills[i], false);
                        if (skills[i] != null) _active = true;
                    }
                }
            }
        }
        else
        {
            // Fixed lists are filled once per fighter, before the pair for this roll index is read
            // from them.
            if (_fighter.HasToGenerateFixedSkills())
            {
                GenerateFighterFixedSkills(_fighter);
            }

            SkillScriptableObject skill0 = null;
            SkillScriptableObject skill1 = null;

            if (GetFixedSkills(_fighter, skillsRollIndex, _active, out skill0, out skill1))
            {
                skills = new SkillScriptableObject[2];
                skills[0] = skill0;
                skills[1] = skill1;
            }
            else
            {
                // Random skills are the fallback when the fixed list has no complete pair at this
                // index; !_active is passed because the first parameter means passive.
                skills = GetRandomSkills(!_active, _fighter, 2, true, null);
            }

            // Remember the generated skills until the player picks one
            if (skills != null && noForcedUnlock && !allPendingSkills.ContainsKey(_fighter.id))
            {
                string[] skillIds = new string[skills.Length];
                for (int i = 0; i < skills.Length; i++)
                {
                    skillIds[i] = skills[i].ID();
                }
                GameFSM.gameData.AddPendingSkill(_fighter.id, skillIds, skillLevel);
                SaveGameManager.Instance.SaveGameAndUpload("New skills generated", null);
            }
        }

        _skills = skills;
        _skillLevel = skillLevel;
        return _skills != null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GenerateFighterFixedSkills(FighterData fighterData)
    {
        // Active skills get two pairs (four fixed entries) and passive skills three pairs (six
        // entries), which match roll indices 0–1 and 2–4.
        int skillsToGenerate = 2;

        GenerateFixedSkills(fighterData, fighterData.fixedActiveSkills, fighterData.activeSkills, skillsToGenerate, true);
        GenerateFixedSkills(fighterData, fighterData.fixedPassiveSkills, fighterData.passiveSkills, 3, false);
        
        fighterData.SetFixedSkillsGenerated(true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void GenerateFixedSkills(FighterData fighterData, List<string> fixedSkillsList, Dictionary<string, int> fighterSkills, int skillToGenerateCount, bool active)
    {
        // Lists that already hold at least two entries per pair are kept. Otherwise the list is
        // cleared and rebuilt, so a partly filled list is never extended.
        if (fixedSkillsList.Count < skillToGenerateCount * 2)
        {
            fighterData.ClearFixedSkills(active);

            List<string> generatedSkills = new List<string>();
            // The exclusion list starts with the skills the fighter owns and grows with each
            // stored pair, so later draws avoid both.
            generatedSkills.AddRange(fighterSkills.Keys);

            for (int i = 0; i < skillToGenerateCount; i++)
            {
                SkillScriptableObject[] twoSkills = Instance.GetRandomSkills(!active, fighterData, Instance.skillsToChoose, true, generatedSkills);
                // A pair is stored only when the draw returned exactly two skills; any other count
                // skips this pair index.
                if (twoSkills.Length == 2)
                {
                    // When the fighter already owns a skill at position i, that owned skill
                    // replaces the first skill of pair i, so an owned skill always appears in its
                    // own slot's offer.
                    if (i < fighterSkills.Count)
                    {
                        string ownedSkillName = fighterData.GetSkillAtIndex(i, !active);
                        SkillScriptableObject useableSkill = LoadSkill(ownedSkillName, !active);
                        if (useableSkill != null)
                        {
                            twoSkills[0] = useableSkill;
                        }
                    }

                    generatedSkills.Add(twoSkills[0].name);
                    generatedSkills.Add(twoSkills[1].name);
                    fighterData.RegisterFixedSkills(twoSkills[0], twoSkills[1], active);
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetFixedSkills(FighterData fighter, int skillsRollIndex, bool active, out SkillScriptableObject skill0, out SkillScriptableObject skill1)
    {
        int passiveAdittionalIndex;
        if (active) { passiveAdittionalIndex = 0; }
        else { passiveAdittionalIndex = 4; }

        // Each roll index maps to two adjacent entries in the list. Active: roll 0 gives entries 0
        // and 1, roll 1 gives 2 and 3. Passive subtracts 4: roll 2 gives 0 and 1, roll 3 gives 2
        // and 3, roll 4 gives 4 and 5.
        int skill0Index = skillsRollIndex + skillsRollIndex - passiveAdittionalIndex;
        int skill1Index = skill0Index + 1;

        List<string> fixedSkills = active ? fighter.fixedActiveSkills : fighter.fixedPassiveSkills;

        skill0 = null;
        if (skill0Index < fixedSkills.Count)
        {
            skill0 = LoadSkill(fixedSkills[skill0Index], !active);
        }

        skill1 = null;
        if (skill1Index < fixedSkills.Count)
        {
            skill1 = LoadSkill(fixedSkills[skill1Index], !active);
        }

        // True only when both entries exist and both assets load; otherwise the caller draws
        // random skills instead.
        return skill0 != null && skill1 != null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnlockGladiatorTypeByInApp(FighterTypeUnlockSO.UnlockGroup _unlockGroup)
    {
        // Unlocking is handed straight to fighterTypeUnlockTable for the given group.
        fighterTypeUnlockTable.UnlockByInApp(_unlockGroup);
    }
}
