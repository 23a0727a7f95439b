/*
 * Combat mode asset that holds an enemy preset and a pool of trap presets, and picks one trap
 * preset uniformly at random.
 */
using UnityEngine;

public class RandomCombatMode : CombatModeSO
{
    public CombatLevelPreset enemiesPreset;
    public ScenarioTrapPreset[] trapsPresets;

    public ScenarioTrapPreset GetRandomTrapPreset(out int _index)
    {
        ScenarioTrapPreset trapPreset = null;
        _index = -1;

        if (trapsPresets != null && trapsPresets.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index is 0 to Length-1; a
            // null or empty pool returns null with index -1.
            _index = Random.Range(0, trapsPresets.Length);
            trapPreset = trapsPresets[_index];
        }

        return trapPreset;
    }
}
