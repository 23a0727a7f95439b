/*
 * Nested helper types and static setup for the fighter manager. Most helpers scan a serialized
 * array in order and return the first match, or null or -1 when nothing matches. The exceptions
 * are the rarity lookup, which can fall back to a lower rarity, and the unlock-level search, which
 * keeps scanning to the end. The coroutine wrapper ties the lifetime of spawned fighter objects to
 * the coroutine. The static constructor fills in the shared limits and defaults before any static
 * member is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using Random = UnityEngine.Random;

public partial class FighterManager : MonoBehaviour {
    private partial class FighterCoroutine : SmartCoroutine {
        public FighterCoroutine(IEnumerator _coroutine) : base(_coroutine) { }

        /// <summary>
        /// Stops the coroutine first, then destroys whichever of the four spawned objects still
        /// exist. The null checks skip slots that were never assigned or have already been
        /// destroyed.
        /// </summary>
        public override void Kill() {
            base.Kill();
            if (fighter != null) {
                Destroy(fighter.gameObject);
            }
            if (helmet != null) {
                Destroy(helmet.gameObject);
            }
            if (leftWeapon != null) {
                Destroy(leftWeapon.gameObject);
            }
            if (rightWeapon != null) {
                Destroy(rightWeapon.gameObject);
            }
        }
    }

    [System.Serializable]
    public partial class GladiatorClass {
        /// <summary>
        /// Matches on the exact visual prefab string and returns the first matching entry, or null
        /// if none matches.
        /// </summary>
        public CharacterInfo GetCharacterInfo(string _visualPrefab) {
            CharacterInfo character = null;
            foreach (CharacterInfo _character in prefabsCollection) {
                if (_visualPrefab == _character.visualPrefab) {
                    character = _character;
                    break;
                }
            }
            return character;
        }
    }
    [System.Serializable]
    public partial class CharacterInfo {
        [System.Serializable]
        public partial class RarityVisualConfigs {
        }
        /// <summary>
        /// With _fallback set, an exact match wins at once. Otherwise the config with the highest
        /// rarity below the requested one is kept. For example, if configs exist only for two lower
        /// rarities, the higher of those two is returned. Without _fallback, only an exact match
        /// counts. Both paths return null when nothing qualifies.
        /// </summary>
        public RarityVisualConfigs GetConfigForRarity(Rarity _rarity, bool _fallback = false) {
            RarityVisualConfigs config = null;
            if (_fallback) {
                // Starting at -1 lets the first lower-rarity config be accepted, since its integer
                // value is at least 0.
                int maxRarity = -1;
                foreach (RarityVisualConfigs _config in raritySkinConfigs) {
                    if (_config.rarity == _rarity) { config = _config; break; }
                    if (_config.rarity < _rarity && (int)_config.rarity > maxRarity) { maxRarity = (int)_config.rarity; config = _config; }
                }
            } else { //just exact match
                foreach (RarityVisualConfigs _config in raritySkinConfigs) {
                    if (_config.rarity == _rarity) { config = _config; break; }
                }
            }
            return config;
        }
        public override string ToString() {
            return visualPrefab;
        }
    }

    [System.Serializable]
    public partial class UnlockInfo {
        [System.Serializable]
        public partial class UnlockEntry {
        }
        
        /// <summary>
        /// Returns the entries of the first UnlockInfo with this meta level, or null if no level
        /// matches.
        /// </summary>
        public static UnlockEntry[] SearchUnlockForMetaLevel(UnlockInfo[] _unlocks, int _metaLevel) {
            UnlockEntry[] unlockEntries = null;
            for (int i = 0; i < _unlocks.Length; i++) {
                UnlockInfo info = _unlocks[i];
                if (info.metaLevel == _metaLevel) {
                    unlockEntries = info.unlockEntries;
                    break;
                }
            }
            return unlockEntries;
        }
        /// <summary>
        /// The break leaves only the inner loop, so scanning continues through the later levels.
        /// When several levels contain the same type and value, the one latest in the array is
        /// returned. Returns -1 when no entry matches.
        /// </summary>
        public static int GetUnlockLevel(UnlockInfo[] _unlocks, UnlockTypes _type, int _value) {
            int metaLevel = -1;
            for (int i = 0; i < _unlocks.Length; i++) {
                UnlockInfo info = _unlocks[i];
                foreach (UnlockEntry entry in info.unlockEntries) {
                    if(entry.unlockType == _type  && entry.value == _value) {
                        metaLevel = info.metaLevel;
                        break;
                    }
                }
            }
            return metaLevel;
        }
    }
    [System.Serializable]
    public partial class UnlockTypeIcon {
    }
    [System.Serializable]
    public partial class FighterStatus {
        /// <summary>
        /// Returns the first status whose task type matches, or null if none does.
        /// </summary>
        public static FighterStatus GetStatusClass(FighterStatus[] _statusArray, TaskTypes _taskType) {
            FighterStatus status = null;
            for (int j = 0; j < _statusArray.Length; j++) {
                if (_statusArray[j].taskType != _taskType) { continue; }
                status = _statusArray[j]; break;
            }
            return status;
        }
    }
    [System.Serializable]
    public partial class StatsModifiersByRarity {
    }
    public partial class FighterGenerationOverrideFields {
        /// <summary>
        /// Copies the per-position overrides from a level preset so they can be applied when a
        /// fighter is generated.
        /// </summary>
        public FighterGenerationOverrideFields(CombatLevelPreset.FighterPosition _position) {
            fighterName = _position.nameOverride;
            activeSkills = _position.activeSkills;
            passiveSkills = _position.passiveSkills;
            skinConfigColorOverride = _position.skinColorConfigOverride;
        }
        /// <summary>
        /// Each check treats a null or empty value as "no override", so an empty preset field keeps
        /// the generated value.
        /// </summary>
        public bool OverrideName() { return !string.IsNullOrEmpty(fighterName); }
        public bool OverrideActiveSkills() { return activeSkills != null && activeSkills.Length > 0; }
        public bool OverridePassvieSkills() { return passiveSkills != null && passiveSkills.Length > 0; }
        public bool OverrideSkinColorConfig() { return skinConfigColorOverride != null; }
    }

    [System.Serializable]
    private class FighterCostRarity {
        /// <summary>
        /// Defaults to an empty array, so the field is never null when it is not serialized.
        /// </summary>
        public int[] costPerMetalevel = new int[0];
    }

    /// <summary>
    /// Refreshes the hero's notAvailable flag from the saved game data. It has to be called again
    /// whenever that availability may have changed.
    /// </summary>
    public void CheckXenaStatus() {
        HeroFigtherSO xena = heroesUnlocks.GetHeroByName("XENA_NAME");
        xena.notAvailable = !GameFSM.gameData.IsXenaAvailable();
    }

    /// <summary>
    /// Runs once before the first use of any static member, so these values are in place before any
    /// instance code reads them.
    /// </summary>
    static FighterManager() {
        ACTIVE_SKILLS_FOLDER = "Skills/Active/";
        PASSIVE_SKILLS_FOLDER = "Skills/Passive/";
        MIN_UNIT_FOR_INCREASE_RANK = 7.0f;
        MAX_UNIT_FOR_NOT_INCREASE_RANK = 3.0f;
        MIN_UNIT_FOR_INCREASE_RANK_SPECIAL = 4.0f;
        FIGHTER_NAME_MAX_LENGH = 30;
        fighterPowerDifferenceBetweenLevels = 15.5f;
        LEVELS_PER_RANK = 10;
        MAX_RANKS_PLAYER = 5;
        MAX_RANKS_WITH_OFFSET = 6;
        MAX_TRAINING_LEVEL = 5;
        // All five equipment slots are generated by default, each with Rarity.NONE.
        DEFAULT_STATUE_EQUIPMENT_OPTIONS = new FighterStatueEquipmentOptions() {
            generateRightItem = true, rightItemRarity = Rarity.NONE,
            generateLeftItem = true, leftItemRarity = Rarity.NONE,
            generateUtil1Item = true, util1Rarity = Rarity.NONE,
            generateUtil2Item = true, util2Rarity = Rarity.NONE,
            generateHelmetItem = true, helmetRarity = Rarity.NONE,
        };
        MAX_RARITY_LEVEL = 5;
        // A fixed list of member names kept as a shared static array.
        MERGE_IGNORE_METHODS = new string[] { "minVolume",
            "maxVolume",
            "rolloffFactor",
            "playbackTime",
            "applyRootMotion",
            "spatialBlend",
            "outputAudioMixerGroup" };
    }

}
