using UnityEngine;

/// <summary>
/// A loot entry whose chance follows a curve around a centre level (see DynamicCurveLootTable),
/// and which is not given below its meta level limit (see RandomReward.GetReward).
/// </summary>
public partial class DynamicCurveLootItem : GenericLootInfo
{
    public int metaLevelLimit;
    public float lvlForCurveCenter;
    public CurveScriptableObject chanceCurve;
    public float maxChance = 1f;
}
