/*
 * Serializable per-round settings: power tweak, extra fixed-reward loot, enemy preset.
 */
using System;
using UnityEngine;

[Serializable]
public class RoundParameters
{
    public float powerTweakModifier;
    public int extraLootForFixedRewards;
    public CombatLevelPreset enemiesPreset;
}
