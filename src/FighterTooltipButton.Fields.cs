/*
 * Holds one fighter's data, stats, per-StatType bonus map and power, the same fields
 * FighterTooltip declares for the fighter it shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterTooltipButton
{
    public FighterStats fighterStats;
    public FighterData fighterData;
    public Dictionary<StatType, float> fighterStatBonus;
    public int power;
}
