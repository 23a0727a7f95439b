/*
 * Checks how an active damage condition takes a repeat hit of the same condition and counts its
 * uses, from merges through the use limit to a copy.
 */
using UnityEngine;
using Xunit;

public class DamageConditionTests
{
    [Fact]
    public void AConditionHitAgainKeepsTheLongerEffectAndItsUsesRunOut()
    {
        Engine.Fresh();
        DamageCondition bleed = ScriptableObject.CreateInstance<DamageCondition>();
        bleed.damageType = DamageTypes.BLEED;
        bleed.value = 0.1f;

        var active = new DamageCondition.DamageConditionSerializable(bleed) { time = 3f, uses = 2 };
        // A hit with less time (2 against 3) and fewer uses (1 against 2) changes nothing: 3 s and
        // 2 uses stay.
        active.MergeWith(new DamageCondition.DamageConditionSerializable(bleed) { time = 2f, uses = 1 });
        Assert.Equal(3f, active.GetTime());
        Assert.Equal(2, active.GetUses());
        // The longer 5 s replaces 3 s, while this hit's 0 uses leave the limit at 2, as the two
        // IncreasesUses calls below show by reaching it.
        active.MergeWith(new DamageCondition.DamageConditionSerializable(bleed) { time = 5f, uses = 0 });
        Assert.Equal(5f, active.GetTime());
        Assert.Equal(0.1f, active.GetValue());

        active.IncreasesUses();
        Assert.False(active.MaxUsesReached());
        active.IncreasesUses();
        Assert.True(active.MaxUsesReached());
        // The registered copy counts its own uses from where the original stood.
        Assert.True(active.Copy().MaxUsesReached());

        // No use limit: never exhausted.
        var unlimited = new DamageCondition.DamageConditionSerializable(bleed);
        unlimited.IncreasesUses();
        Assert.False(unlimited.MaxUsesReached());
    }
}
