/*
 * Assembles fighter GameObjects in steps. SetupVisualFighter takes the FighterCoroutine stored
 * under an async id and queues sub-coroutines: the visual-model loader comes first, followed by
 * one loader per requested combat, city or stats prefab, and each loader merges its prefab onto
 * the shared coroutine.fighter. The model is kept inactive while it is being built. The callback
 * from FinishVisualFighter then activates and initializes the fighter, names it, passes it to the
 * caller and removes the id from coroutineDict. SetupFighterForCity equips the helmet and weapons
 * held on the same FighterCoroutine, and the static helpers build predicates that filter loot
 * entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using UnityEngine;

public partial class FighterManager : MonoBehaviour
{
    /// <summary>
    /// The predicate is true only for loot whose EquipableItemPrefab has type UTIL2 and a
    /// canBeUsedBy that matches the captured fighter's type.
    /// </summary>
    private static Func<GenericLootInfo, bool> IsUtilUsableBy(FighterData fighterDataForLambda)
    {
        return x =>
        {
            EquipableItemPrefab itemPrefab = x.GetComponent<EquipableItemPrefab>();
            // Unity's bool conversion treats a missing component as false, so loot without the
            // component is rejected.
            if (!itemPrefab) return false;
            bool isUtil = itemPrefab.equipmentInfo.type == EquipableType.UTIL2;
            bool canBeUsed = itemPrefab.equipmentInfo.canBeUsedBy == fighterDataForLambda.type;
            return isUtil && canBeUsed;
        };
    }

    /// <summary>
    /// The callback captures every argument except the killed flag, so the caller only has to
    /// report whether the run was killed.
    /// </summary>
    private Action<bool> FinishVisualFighter(FighterCoroutine coroutine, string _asyncId, FighterData _fighterData, Dictionary<StatType, float> _statBonus, FIGHTER_PREFABS[] _prefabTypes, Action<GameObject, FighterData> _callback)
    {
        return _isKilled =>
        {
            // A killed run returns before the Remove below, so this callback leaves its
            // coroutineDict entry in place.
            if (_isKilled) return;

            // When visualPrefab is empty, fighter is never assigned. The caller's callback is then
            // skipped, but the id is still removed.
            if (coroutine != null && coroutine.fighter != null)
            {
                coroutine.fighter.SetActive(true);
                InitializeMergedFighter(coroutine.fighter, _fighterData, _statBonus, _prefabTypes);
                // For example, visualPrefab "Orc" and name "Grunt" give the name "Orc Grunt".
                coroutine.fighter.name = _fighterData.visualPrefab + " " + _fighterData.name;
                _callback.Invoke(coroutine.fighter, _fighterData);
            }

            coroutineDict.Remove(_asyncId);
        };
    }

    /// <summary>
    /// coroutineDict must already hold _asyncId, because the indexer throws KeyNotFoundException
    /// for a missing key.
    /// </summary>
    private IEnumerator SetupVisualFighter(string _asyncId, FIGHTER_PREFABS[] _prefabTypes, FighterData _fighterData, bool _showDefaultItems, bool _mergeMeshes)
    {
        FighterCoroutine coroutine = coroutineDict[_asyncId];
        bool isVisualRequested = false;

        if (!IsPrefabRequested(FIGHTER_PREFABS.VISUAL, _prefabTypes))
        {
            // Without a VISUAL request, an empty GameObject becomes the target that the other
            // prefabs merge onto.
            coroutine.fighter = new GameObject();
        }
        else
        {
            // Added first, so the model exists before the other prefabs are merged onto it.
            coroutine.CreateAndAddSubCoroutine(InstantiateVisualFighterCoroutine(_fighterData, _showDefaultItems, _mergeMeshes, coroutine));
            isVisualRequested = true;
        }

        for (int i = 0; i < _prefabTypes.Length; i++)
        {
            FIGHTER_PREFABS prefabType = _prefabTypes[i];
            // VISUAL is already queued above, so every VISUAL entry in the array is skipped,
            // duplicates included.
            if (isVisualRequested && prefabType == FIGHTER_PREFABS.VISUAL) continue;
            coroutine.CreateAndAddSubCoroutine(InstantiateFighterPrefabCoroutine(coroutine, _fighterData, prefabType));
        }

        // This single yield only makes the method a coroutine; the actual loading happens in the
        // queued sub-coroutines.
        yield return null;
    }

    private IEnumerator InstantiateVisualFighterCoroutine(FighterData _fighterData, bool _showDefaultItems, bool _mergeMeshes, FighterCoroutine _fighterCoroutine)
    {
        // An empty visualPrefab leaves _fighterCoroutine.fighter unset.
        if (string.IsNullOrEmpty(_fighterData.visualPrefab)) { yield break; } else
        {
            ResourceRequest resourceRequest = Resources.LoadAsync(GetVisualPrefabPath(_fighterData.visualPrefab));
            yield return resourceRequest;

            _fighterCoroutine.fighter = Instantiate(resourceRequest.asset) as GameObject;
            // The model stays inactive until FinishVisualFighter or SetupFighterForCity activates
            // it.
            _fighterCoroutine.fighter.SetActive(false);
        }
    }

    /// <summary>
    /// Only COMBAT, CITY and STATS have branches. Any other value, including the VISUAL default,
    /// loads and merges nothing.
    /// </summary>
    IEnumerator InstantiateFighterPrefabCoroutine(FighterCoroutine _fighterCoroutine, FighterData _fighterData, FIGHTER_PREFABS _prefabType = FIGHTER_PREFABS.VISUAL)
    {
        GameObject prefabToDestroy = null;

        if (_prefabType == FIGHTER_PREFABS.COMBAT)
        {
            ResourceRequest handle = Resources.LoadAsync(GetCombatPrefabPath(_fighterData.combatPrefab));
            yield return handle;

            // The loaded asset itself, not an instance of it, is passed to MergePrefabs.
            prefabToDestroy = handle.asset as GameObject;
            MergePrefabs(_fighterCoroutine.fighter, prefabToDestroy, false);
        }

        else if (_prefabType == FIGHTER_PREFABS.CITY)
        {
            ResourceRequest handle = Resources.LoadAsync(GetCityPrefabPath(_fighterData.cityPrefab));
            yield return handle;

            prefabToDestroy = handle.asset as GameObject;
            MergePrefabs(_fighterCoroutine.fighter, prefabToDestroy, false);
        }

        else if (_prefabType == FIGHTER_PREFABS.STATS)
        {           
            // Heroes look up their stats by name, and every other fighter type looks them up by
            // its type.
            if (_fighterData.type != FighterTypes.HERO)
            {
                prefabToDestroy = GetFighterStats(_fighterData.type);
            }
            else
            {
                prefabToDestroy = GetHeroStats(_fighterData.name);
            }
            MergePrefabs(_fighterCoroutine.fighter, prefabToDestroy, false);
        }
    }

    /// <summary>
    /// The item is stored even when it is null. Only an existing item is hidden until
    /// SetupFighterForCity shows it again.
    /// </summary>
    void SearchAndSetRightWeapon(FighterCoroutine _fighterCoroutine, EquipableItem x)
    {
        _fighterCoroutine.rightWeapon = x;
        if (x)
        {
            _fighterCoroutine.rightWeapon.gameObject.SetActive(false);
        }
    }

    void SearchAndSetLeftWeapon(FighterCoroutine _fighterCoroutine, EquipableItem x)
    {
        _fighterCoroutine.leftWeapon = x;
        if (x)
        {
            _fighterCoroutine.leftWeapon.gameObject.SetActive(false);
        }
    }

    void SearchAndSetHelmet(FighterCoroutine _fighterCoroutine, EquipableItem x)
    {
        _fighterCoroutine.helmet = x;
        if (x)
        {
            _fighterCoroutine.helmet.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Equipment and fighter are activated for the EquipItems calls, and the fighter is deactivated
    /// again at the end.
    /// </summary>
    void SetupFighterForCity(FighterCoroutine _fighterCoroutine, FighterData _fighterData, bool mergeMeshes, bool isKilled)
    {
        if (isKilled) return;

        if (_fighterCoroutine.fighter != null)
        {
            if (_fighterCoroutine.helmet) _fighterCoroutine.helmet.gameObject.SetActive(true);
            if (_fighterCoroutine.leftWeapon) _fighterCoroutine.leftWeapon.gameObject.SetActive(true);
            if (_fighterCoroutine.rightWeapon) _fighterCoroutine.rightWeapon.gameObject.SetActive(true);

            GameObject fighterObj = _fighterCoroutine.fighter;
            fighterObj.SetActive(true);
            FighterEquipment fighterEquipment = fighterObj.GetComponent<FighterEquipment>();

            // A DUAL_WEAPON fighter equips the right weapon, then a clone of it goes into the left
            // slot, and the stored leftWeapon goes unused. The clone requires rightWeapon to be
            // set.
            if (_fighterData.type == FighterTypes.DUAL_WEAPON)
            {
                fighterEquipment.EquipItems(_fighterData.ArmorLevel, mergeMeshes, false, _fighterCoroutine.helmet, _fighterCoroutine.rightWeapon);
                EquipableItem newWeapon = Instantiate(_fighterCoroutine.rightWeapon);
                fighterEquipment.EquipItem(newWeapon, SlotType.LeftWeapon, false);

            }
            else
            {
                fighterEquipment.EquipItems(_fighterData.ArmorLevel, mergeMeshes, false, _fighterCoroutine.helmet, _fighterCoroutine.rightWeapon, _fighterCoroutine.leftWeapon);
            }

            fighterObj.SetActive(false);
        }
    }

    /// <summary>
    /// List.Contains does a linear scan, so each test costs time in proportion to the sizes of both
    /// lists.
    /// </summary>
    private static Func<GenericLootInfo, bool> IsAvailableAndNotPopped(List<string> availableSkills, List<string> alreadyPopped)
    {
        return x => availableSkills.Contains(x.name) && !alreadyPopped.Contains(x.name);
    }

    /// <summary>
    /// This is the same check without the availability filter, so any name that has not yet been
    /// popped passes.
    /// </summary>
    private static Func<GenericLootInfo, bool> IsNotPopped(List<string> alreadyPopped)
    {
        return x => !alreadyPopped.Contains(x.name);
    }
}
