/*
 * Records per-combat mode flags and skill use. IncreaseSkillUses raises a per-skill tally,
 * starting it at 1 on first use, and a running total across all skills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CombatStats
{
    public bool autoModeUsed = false;
    public bool speedModeUsed = false;
    
    public int skillUsesCounter = 0;
    public Dictionary<ActiveSkillSO, int> activeSkillsUses = new Dictionary<ActiveSkillSO, int>();

    public void IncreaseSkillUses(ActiveSkillSO _skill)
    {
        if (activeSkillsUses.ContainsKey(_skill))
        {
            activeSkillsUses[_skill]++;
        }
        else
        {
            activeSkillsUses.Add(_skill, 1);
        }
        skillUsesCounter++;
    }
}
