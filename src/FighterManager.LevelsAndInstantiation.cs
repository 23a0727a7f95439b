/*
 * Converts between a single meta level and a rank/level pair, and formats them as display text. It
 * also schedules training loss, looks up class prefabs, counts idle or hurt fighters and builds
 * fighter GameObjects. Building a fighter runs InstantiateFighter, then InstantiateVisualFighter,
 * which creates and equips items through InstantiateFighterItem. The stats, city and combat
 * prefabs are then merged in one at a time, and InitializeMergedFighter runs last. The shared
 * fighter list comes from GameFSM.gameData, and CityManager, BoosterManager and TimeManager are
 * reached through their static Instance properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static FighterData;


public partial class FighterManager : MonoBehaviour
{
    /// <summary>
    /// Splits a meta level into rank (quotient) and level within the rank (remainder) without
    /// clamping. If LEVELS_PER_RANK were 10, meta 23 gives rank 2 and lvl 3.
    /// </summary>
    public LevelData GetLevelDataFromMetaLevel(int _metaLevel) {
        LevelData _level = new LevelData();
        _level.rank = Mathf.FloorToInt(_metaLevel / LEVELS_PER_RANK);
        _level.metaLvl = _metaLevel;
        _level.lvl = _metaLevel % LEVELS_PER_RANK;

        return _level;
    }

    /// <summary>
    /// Joins both labels with a space, e.g. "Rk.3 Lv.4" for meta 23 at 10 levels per rank.
    /// </summary>
    public string GetReadableRankAndMetaLevel(int _metaLvl) {
        string rankString = GetReadableRank(_metaLvl);
        string metaLevelString = GetReadableMetaLevel(_metaLvl);
        return $"{rankString} {metaLevelString}";
    }

    /// <summary>
    /// Ranks are shown 1-based and capped at MAX_RANKS_PLAYER, so meta levels past the player range
    /// still show the top rank.
    /// </summary>
    public string GetReadableRank(int _metaLvl) {
        int rank = Mathf.FloorToInt(_metaLvl / LEVELS_PER_RANK);
        rank = Mathf.Clamp(rank + 1, 0, MAX_RANKS_PLAYER);
        return $"Rk.{rank.ToString()}";
    }

    /// <summary>
    /// Produces the 1-based level within the current rank. Below the first rank boundary that is
    /// just meta + 1; otherwise the rank's starting meta level is subtracted first. At 10 per rank,
    /// meta 23 gives 23 - 20 + 1 = 4.
    /// </summary>
    public string GetReadableMetaLevel(int _metaLvl) {
        int level = _metaLvl + 1;
        if (_metaLvl >= LEVELS_PER_RANK) {
            int rank = Mathf.FloorToInt(_metaLvl / LEVELS_PER_RANK);
            level = _metaLvl - rank * LEVELS_PER_RANK + 1;
        }
        return $"Lv.{level.ToString()}";
    }

    /// <summary>
    /// Reverse of GetLevelDataFromMetaLevel. Both inputs are clamped before metaLvl is derived, so
    /// the result always lies inside the player's rank range.
    /// </summary>
    public LevelData GetLevelData(int _rank, int _lvl = 0) {
        LevelData data = new LevelData();

        data.lvl = Mathf.Clamp(_lvl, 0, LEVELS_PER_RANK - 1);
        data.rank = Mathf.Clamp(_rank, 0, MAX_RANKS_PLAYER - 1);
        data.metaLvl = data.rank * LEVELS_PER_RANK + data.lvl;

        return data;
    }

    public TaskTypes GetFighterCurrentTask(FighterData _fighter) {
        return GameFSM.gameData.GetFighterCurrentTask(_fighter);
    }

    /// <summary>
    /// Heroes never get a loss time. For other types the delay is looked up from the fighter's meta
    /// level and current training.
    /// </summary>
    public void ResetTrainingLost(FighterData _fighter) {
        if (_fighter.type != FighterTypes.HERO) {
            int metalevel = _fighter.GetMetaLevel();
            float timeInSeconds = trainingLossTimes.GetLossTime(metalevel, _fighter.training);

            SetTrainingLost(_fighter, timeInSeconds);
        }
    }

    /// <summary>
    /// Counts the delay from server time rather than the device clock.
    /// </summary>
    public void SetTrainingLost(FighterData _fighter, float _seconds) {
        DateTime now = TimeManager.Instance.GetServerTime();
        DateTime newDateTime = now.AddSeconds(_seconds);
        SetTrainingLost(_fighter, newDateTime);
    }

    /// <summary>
    /// Does nothing unless BoosterManager exists, no training booster is active and the fighter has
    /// some training. Only then is any per-fighter training booster disabled and the loss date
    /// stored.
    /// </summary>
    public void SetTrainingLost(FighterData _fighter, DateTime _dateTime) {
        bool training = false;
        if (BoosterManager.Instance != null) {
            training = BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.TRAINING);
        }
        if (BoosterManager.Instance != null && !training && _fighter.training > 0) {
            _fighter.DisableTrainingBoosterIfAny();
            _fighter.SetTrainingLostDate(_dateTime);
        }
    }

    #region Progression

    /// <summary>
    /// Unclamped, so promoting at the last level moves into the next rank, and at the top it can go
    /// past the player cap.
    /// </summary>
    private LevelData GetPromotedLevel(LevelData _current) {
        return GetLevelDataFromMetaLevel(_current.metaLvl + 1);
    }
    #endregion

    #region Prefab Access Getters

    
    /// <summary>
    /// ALL never maps to a class. Otherwise the first entry with a matching type wins, or null if
    /// none matches.
    /// </summary>
    public GladiatorClass GetFighterClass(FighterTypes _type) {
        if (_type == FighterTypes.ALL) {
            return null;
        }
        foreach(GladiatorClass _class in gladiatorTypesArray) {
            if (_class.gladiatorType == _type) {
                return _class;
            }
        }
        return null;
    }
    /// <summary>
    /// Expects GetFighterClass to return a class for _type, since its collection is read directly.
    /// Returns the first entry whose city and combat prefab names match, plus the visual name
    /// unless _ignoreVisualPrefab is set. Returns null when nothing matches.
    /// </summary>
    public CharacterInfo GetFighterInfo(FighterTypes _type, string _visualPrefab, string _cityPrefab, string _combatPrefab, bool _ignoreVisualPrefab = false) {
        CharacterInfo result = null;
        CharacterInfo[] array = GetFighterClass(_type).prefabsCollection;
        for (int i = 0; i < array.Length; i++) {
            CharacterInfo comparison = array[i];
            bool _visualPrefabBool = comparison.visualPrefab == _visualPrefab || _ignoreVisualPrefab;
            bool _cityPrefabBool = comparison.cityPrefab == _cityPrefab;
            bool _combatPrefabBool = comparison.combatPrefab == _combatPrefab;
            if (_visualPrefabBool && _cityPrefabBool && _combatPrefabBool) {
                result = comparison;
                break;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns rank count times levels per rank: the player cap, or the wider MAX_RANKS_WITH_OFFSET
    /// range.
    /// </summary>
    public static int GetMaxMetalevel(bool _playerAchievable = false) {
        int result = 0;
        if (_playerAchievable) { result = MAX_RANKS_PLAYER * LEVELS_PER_RANK; }
        else { result = MAX_RANKS_WITH_OFFSET * LEVELS_PER_RANK; }
        return result;
    }

    public int GetFighterHqUnlockLevel(FighterTypes _fighterType) {
        return fighterTypeUnlockTable.GetFirstHqLevelForFighterType(_fighterType);
    }

    /// <summary>
    /// Picks a starting rank from the average meta level of all city fighters. The whole-rank part
    /// is the base. The remainder within that rank may add one: special statues need at least
    /// MIN_UNIT_FOR_INCREASE_RANK_SPECIAL. Normal fighters always bump at
    /// MIN_UNIT_FOR_INCREASE_RANK or above. Strictly between MAX_UNIT_FOR_NOT_INCREASE_RANK and
    /// that value, the bump is random with a chance that rises linearly. It returns 0 when there is
    /// no CityManager or no fighters, and the result is clamped to the player rank range.
    /// </summary>
    public int GetFighterRankForNewFighters(bool _isSpecialStatue = false) {
        int resultRank = 0;
        int totalMetaLevel = 0;
        if (CityManager.Instance != null) {
            List<CityFighter> fightersInCity = CityManager.Instance.GetAllFighters();
            foreach (CityFighter _fighter in fightersInCity) {
                totalMetaLevel += _fighter.Data.GetMetaLevel();
            }
            if (fightersInCity.Count > 0) {
                // The float cast keeps the fraction, so the remainder below reflects partial
                // progress through a rank.
                float averageLevel = (float)totalMetaLevel / fightersInCity.Count;
                int baseRank = Mathf.FloorToInt(averageLevel / LEVELS_PER_RANK);
                float rest = averageLevel - baseRank * LEVELS_PER_RANK;
                resultRank = baseRank;
                if (_isSpecialStatue) {
                    if (rest >= MIN_UNIT_FOR_INCREASE_RANK_SPECIAL) {
                        resultRank++;
                    }
                } else {
                    if (rest >= MIN_UNIT_FOR_INCREASE_RANK) {
                        resultRank++;
                    } else if (rest > MAX_UNIT_FOR_NOT_INCREASE_RANK && rest < MIN_UNIT_FOR_INCREASE_RANK) {
                        // If the two thresholds were 5 and 8, a remainder of 6.5 gives t = 0.5, a
                        // 50% chance to bump.
                        float t = Mathf.InverseLerp(MAX_UNIT_FOR_NOT_INCREASE_RANK, MIN_UNIT_FOR_INCREASE_RANK, rest);
                        float probablity = UnityEngine.Random.Range(0f, 1f);
                        if (probablity < t) {
                            resultRank++;
                        }
                    }
                }
            } else {
                resultRank = 0;
            }
            return Mathf.Clamp(resultRank, 0, MAX_RANKS_PLAYER - 1);
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Counts fighters with no current task and health above zero.
    /// </summary>
    public int GetNumberOfAvailableFighters() {
        int availableFighters = 0;
        foreach(FighterData fighter in GameFSM.gameData.fighters) {
            TaskTypes fighterTask = GetFighterCurrentTask(fighter);
            if (fighterTask == TaskTypes.NONE && fighter.normalizedHealth > 0) {
                availableFighters++;
            }
        }
        return availableFighters;
    }

    /// <summary>
    /// Counts idle fighters below the threshold, including those at zero health. The default of 1
    /// counts every idle fighter not at full health.
    /// </summary>
    public int GetNumberOfHurtGladiators(float _healthUmbral = 1f) {
        int _hurtGladiators = 0;
        foreach(FighterData fighter in GameFSM.gameData.fighters) {
            TaskTypes fighterTask = GetFighterCurrentTask(fighter);
            if (fighterTask == TaskTypes.NONE) {
                if (fighter.normalizedHealth < _healthUmbral) {
                    _hurtGladiators++;
                }
            }
        }
        return _hurtGladiators;
    }

    #endregion

    #region Item Instantiation

    /// <summary>
    /// Asynchronous item creation. With no data and no default item, it returns the default
    /// coroutine without creating anything. Otherwise missing data is built from the default item
    /// name.
    /// </summary>
    public SmartCoroutine InstantiateAsyncFighterItem(string _defaultItem, Action<EquipableItem> _callback, EquipableItemData _data = null, string _fighterVisual = "") {
        if (_data == null) {
            if (string.IsNullOrEmpty(_defaultItem)) {
                return new SmartCoroutine(SmartCoroutine.GetDefaultCoroutine(), false);
            } else {
                _data = new EquipableItemData(_defaultItem);
            }
        }
        EquipableItemPrefab prefabData = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_data.objPath);
        string _modelReference = string.Empty;
        // Helmets pick a model variant matching the fighter's visual prefab. Other item types use
        // an empty model reference.
        if (prefabData.equipmentInfo.type == EquipableType.HELMET) {
            if (!string.IsNullOrEmpty(_fighterVisual)) {
                _modelReference = prefabData.GetComponent<VisualModelsExtension>().GetModel(_fighterVisual);
            }
        }
        return GFFEquipableItemManager.Instance.CreateItemAsync(_data, _callback, false, _modelReference);
    }

    /// <summary>
    /// Synchronous variant. Null data with a default name builds data and recurses once; the second
    /// call has data, so the recursion ends there. It returns null when there is neither data nor a
    /// default.
    /// </summary>
    private EquipableItem InstantiateFighterItem(string _defaultItem, EquipableItemData _data, string _fighterVisual = "") {
        EquipableItemPrefab prefabData = null;
        if (_data != null) {
            prefabData = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_data.objPath);
        }
        string _modelReference = string.Empty;

        if (_data != null) {
            if (prefabData.equipmentInfo.type == EquipableType.HELMET) {
                if (!string.IsNullOrEmpty(_fighterVisual)) {
                    _modelReference = prefabData.GetComponent<VisualModelsExtension>().GetModel(_fighterVisual);
                }
            }
            return GFFEquipableItemManager.Instance.CreateItem(_data, _modelReference);
        } else {
            if (string.IsNullOrEmpty(_defaultItem)) {
                return null;
            } else {
                _data = new EquipableItemData(_defaultItem);
                return InstantiateFighterItem(_defaultItem, _data, _fighterVisual);
            }
        }
    }

    /// <summary>
    /// When VISUAL is requested, the equipped visual model is the base, with meshes combined only
    /// if COMBAT is also requested. Otherwise the base is an empty GameObject.
    /// </summary>
    public GameObject InstantiateFighter(FighterData _fighterData, bool _showDefaultItems, Dictionary<StatType, float> _statBonus, params FIGHTER_PREFABS[] _prefabTypes) {
        GameObject _fighter = null;
        if (IsPrefabRequested(FIGHTER_PREFABS.VISUAL, _prefabTypes)) {
            _fighter = InstantiateVisualFighter(_fighterData, _showDefaultItems, IsPrefabRequested(FIGHTER_PREFABS.COMBAT, _prefabTypes));
        } else {
            _fighter = new GameObject();
        }
        _fighter.name = _fighterData.visualPrefab + " " + _fighterData.name;

        // Only STATS, CITY and COMBAT are merged; VISUAL and any other value skip MergePrefabs
        // through continue. Merging follows the order given in _prefabTypes.
        foreach (FIGHTER_PREFABS _type in _prefabTypes) {
            GameObject _typePrefab = null;
            switch (_type) {
                case FIGHTER_PREFABS.STATS:
                    if (_fighterData.type != FighterTypes.HERO) {
                        _typePrefab = GetFighterStats(_fighterData.type);
                    } else {
                        // Hero stats are found by hero name rather than by fighter type.
                        _typePrefab = GetHeroStats(_fighterData.name);
                    }
                    break;

                case FIGHTER_PREFABS.CITY:
                    _typePrefab = Resources.Load(GetCityPrefabPath(_fighterData.cityPrefab)) as GameObject;
                    break;

                case FIGHTER_PREFABS.COMBAT:
                    _typePrefab = Resources.Load(GetCombatPrefabPath(_fighterData.combatPrefab)) as GameObject;
                    break;

                default:
                    continue;
            }
            MergePrefabs(_fighter, _typePrefab);
        }

        // Runs after every merge, so initialization sees all requested components.
        InitializeMergedFighter(_fighter, _fighterData, _statBonus, _prefabTypes);

        return _fighter;
    }

    /// <summary>
    /// Left weapons are not built for DUAL_WEAPON, and items are equipped only for non-hero
    /// fighters. Default items are used only when _showDefaultItems is set. The helmet gets the
    /// visual prefab name so its model can match the body.
    /// </summary>
    private GameObject InstantiateVisualFighter(FighterData _data, bool _showDefaultItems, bool _combineMesh) {
        GameObject prefab = Instantiate(Resources.Load(GetVisualPrefabPath(_data.visualPrefab))) as GameObject;
        EquipableItem headItem, leftItem;
        if (_data.type != FighterTypes.DUAL_WEAPON) {
            string defaultLeftItem = _showDefaultItems ? GetDefaultItem(_data.type, SlotType.LeftWeapon) : string.Empty;
            leftItem = InstantiateFighterItem(defaultLeftItem, _data.GetItem(SlotType.LeftWeapon));
        } else {
            leftItem = null;
        }
        string defaultRightItem = _showDefaultItems ? GetDefaultItem(_data.type, SlotType.RightWeapon) : string.Empty;
        var rightItem = InstantiateFighterItem(defaultRightItem, _data.GetItem(SlotType.RightWeapon));

        FighterEquipment equipment = prefab.GetComponent<FighterEquipment>();

        if (_data.type != FighterTypes.HERO) {
            string defaultHeadItem = _showDefaultItems ? GetDefaultItem(_data.type, SlotType.Head) : string.Empty;
            headItem = InstantiateFighterItem(defaultHeadItem, _data.GetItem(SlotType.Head), _data.visualPrefab);

            if (_data.type != FighterTypes.DUAL_WEAPON) {
                equipment.EquipItems(_data.ArmorLevel, _combineMesh, false, headItem, rightItem, leftItem);
            } else {
                equipment.EquipItems(_data.ArmorLevel, _combineMesh, false, headItem, rightItem);
                if (rightItem != null) {
                    // The right weapon is cloned so each hand holds its own instance, and it is
                    // equipped only when a right weapon exists.
                    var leftItemClone = Instantiate(rightItem);
                    equipment.EquipItem(leftItemClone, SlotType.LeftWeapon, false);
                }
            }
        }

        return prefab;
    }

    #endregion

    /// <summary>
    /// Returns the stats wrapper's GameObject from the class data, or null for ALL or an unknown
    /// type.
    /// </summary>
    public GameObject GetFighterStats(FighterTypes _type) {
        GladiatorClass gladiator = GetFighterClass(_type);
        if (gladiator != null) {
            return gladiator.statsWrapper.gameObject;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Returns null when no hero has that name.
    /// </summary>
    public GameObject GetHeroStats(string _heroName) {
        var result = heroesUnlocks.GetHeroByName(_heroName);
        if (result != null) {
            return result.stats;
        } else {
            return null;
        }
    }
}
