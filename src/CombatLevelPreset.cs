/*
 * Describes a fighter layout asset (each fighter's preset, pose, skills and overrides) and checks
 * whether a fixed layout fits a trap preset. CheckCompatibility returns true for a null preset,
 * for random positions or for a null trap preset. Otherwise every fighter position must lie within
 * 1.5 units of some trap entry and of some safe cell, and the first fighter that fails stops the
 * scan.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;
public class CombatLevelPreset : ScriptableObject
{
    /// <summary>
    /// Serializable so Unity stores these nested entries inside the asset's list.
    /// </summary>
    [System.Serializable]
    public class FighterPosition
    {
        public FighterPresetSO fighterPreset;
        public FighterTypes type;
        public Vector3 position;
        public Quaternion orientation;
        public bool isBoss;
        public ActiveSkillSO.ActiveSkillSOSerializable[] activeSkills;
        public PassiveSkillSO.PassiveSkillSOSerializable[] passiveSkills;
        public SkinConfigScriptableObject skinColorConfigOverride;
        public string nameOverride;
        [Range(1,2)]
        public float fighterScale;
    }

    public List<FighterPosition> fighterPositions;
    public bool randomPositions;

    public static bool CheckCompatibility(CombatLevelPreset _combatPreset, ScenarioTrapPreset _trapPreset)
    {
        if (_combatPreset == null)
            return true;

        if (_combatPreset.randomPositions)
            return true;

        bool result = true;

        foreach (FighterPosition fPosition in _combatPreset.fighterPositions)
        {
            if (_trapPreset != null)
            {
                foreach (ScenarioTrapPreset.TrapConfig trapCell in _trapPreset.scenarioTraps)
                {
                    // Reset for each trap, so after this loop result is true only if some trap
                    // lies within 1.5 units; an empty trap list keeps the earlier value. Example:
                    // a fighter at (0,0,0) and a trap at (1,0,1) are 1.414 apart and match, but a
                    // trap at (1.5,0,0) does not.
                    result = false;
                    Vector3 offset = fPosition.position - trapCell.position;
                    if (offset.magnitude < 1.5f)
                    {
                        result = true;
                        break;
                    }
                }

                if (result)
                {
                    bool safeCellFound = false;
                    foreach (ScenarioTrapPreset.TrapSafeCell safeCell in _trapPreset.safeCellList)
                    {
                        Vector3 offset = fPosition.position - safeCell.position;
                        if (offset.magnitude < 1.5f)
                        {
                            safeCellFound = true;
                            break;
                        }
                    }

                    result &= safeCellFound;
                }


                if (!result)
                    break;
            }
        }
        
        return result;
    }
}
