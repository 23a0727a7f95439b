/*
 * Combat mode asset holding one enemy preset and one trap preset.
 */
using UnityEngine;

public class DefaultCombatMode : CombatModeSO
{
	public CombatLevelPreset enemiesPreset;
	public ScenarioTrapPreset trapsPreset;
}
