/*
 * Builds fighter stats from per-level ranges and checks the values Initialize derives, how
 * additive and multiplying modifiers stack and report changes, and that a clone keeps its
 * modifiers when the original's are removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FighterStatsTests
{
    /// <summary>
    /// Each pair of numbers is one level's min and max, so (100, 200, 200, 300) makes two levels;
    /// weight, default and class modifier are all 1.
    /// </summary>
    static FighterStatSO.SerializableFighterStat Stat(StatType type, params float[] minMaxByLevel)
    {
        FighterStatSO so = ScriptableObject.CreateInstance<FighterStatSO>();
        so.statType = type;
        so.powerWeight = 1f;
        var levels = new List<FighterStatSO.Level>();
        for (int i = 0; i < minMaxByLevel.Length; i += 2)
            levels.Add(new FighterStatSO.Level { minValue = minMaxByLevel[i], maxValue = minMaxByLevel[i + 1] });
        so.levels = levels.ToArray();
        return new FighterStatSO.SerializableFighterStat { stat = so, defaultValue = 1f, modiferByClass = 1f };
    }

    // The stats prefab carries its FighterStats as a serialized field, as the scene would deserialize it.
    static FighterStats NewStats()
    {
        var wrapper = new GameObject("stats").AddComponent<FighterStatsMonobehaviourWrapper>();
        wrapper.fighterStats = new FighterStats
        {
            baseStats = new[] { Stat(StatType.ATTACK, 100, 200, 200, 300), Stat(StatType.HEALTH, 400, 600, 500, 700) },
            baseDamageReductions = new DamageReductionModifierSO.DamageReductionModifierSV[0],
        };
        return wrapper.fighterStats;
    }

    [Fact]
    public void AFightersStatsComeFromItsLevelAndProgressAndStackModifiersUntilCleaned()
    {
        Engine.Fresh();
        FighterStats stats = NewStats();
        Assert.False(stats.IsInitialized());

        // Level 1 picks the second range, and progress 0.5 lands halfway in it: attack 200 to 300
        // gives 250, health 500 to 700 gives 600.
        stats.Initialize(1, 5, 0.5f);
        Assert.True(stats.IsInitialized());
        Assert.Equal(250f, stats.GetStat(StatType.ATTACK).GetTotalValue());
        Assert.Equal(600f, stats.GetStat(StatType.HEALTH).GetTotalValue());

        var changes = new List<float>();
        stats.OnStatChanged += (entry, old) => changes.Add(old);
        // The additive 20 makes 270, then the 1.5 multiplier gives 405; each change reports the
        // value before it, so 250 and then 270.
        stats.ModifyStat(StatType.ATTACK, 20f, true);
        stats.ModifyStat(StatType.ATTACK, 1.5f);
        Assert.Equal(405f, stats.GetStat(StatType.ATTACK).GetTotalValue());
        Assert.Equal(new[] { 250f, 270f }, changes);

        // A copy (the promote view's next-level preview) keeps the modifiers and its level.
        FighterStats copy = stats.Clone();
        Assert.Equal(405f, copy.GetStat(StatType.ATTACK).GetTotalValue());
        Assert.Equal(1, copy.GetLevel());

        // Removing the modifiers brings attack back to its base 250, while the clone still shows
        // 405.
        stats.UnregisterAllStatModifiers();
        Assert.Equal(250f, stats.GetStat(StatType.ATTACK).GetTotalValue());
        Assert.Equal(405f, copy.GetStat(StatType.ATTACK).GetTotalValue());
        // Armor is not among the base stats, so asking for it gives null.
        Assert.Null(stats.GetStat(StatType.ARMOR));
    }
}
