/*
 * These tests cover TintsRewardManager. They check that a tint's cost follows the customization
 * segment of the live remote settings, that random offers include only the asked type, and that
 * lookup by key works. Private fields are set through Engine.Set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TintTests
{
    static TintReward Tint(string _key, TintType _type)
    {
        var tint = ScriptableObject.CreateInstance<TintReward>();
        tint.key = _key;
        Engine.Set(tint, "m_tintType", _type);
        return tint;
    }

    [Theory]
    [InlineData(SegmentTypes.A, 75, 150)]
    [InlineData(SegmentTypes.D, 75, 150)]
    [InlineData(SegmentTypes.B, 60, 120)]
    [InlineData(SegmentTypes.Variant1, 60, 120)]
    public void ATintCostsThePriceOfThePlayersCustomizationSegment(SegmentTypes _segment, int _basic, int _premium)
    {
        Engine.Fresh();
        var settings = ScriptableObject.CreateInstance<GameSettingsSO>();
        settings.Customization = _segment;
        // LiveSettings carries the segment that GetCost reads.
        new GameObject("Remote settings").AddComponent<RemoteSettingsController>().LiveSettings = settings;
        var tints = ScriptableObject.CreateInstance<TintsRewardManager>();
        Engine.Set(tints, "m_basicCostB", 60);
        Engine.Set(tints, "m_premiumCostB", 120);

        Assert.Equal(_basic, tints.GetCost(TintType.Basic));
        Assert.Equal(_premium, tints.GetCost(TintType.Premium));
    }

    [Fact]
    public void AnOfferPicksDifferentTintsOfTheAskedTypeOnly()
    {
        Engine.Fresh();
        var tints = ScriptableObject.CreateInstance<TintsRewardManager>();
        Engine.Set(tints, "m_tintRewards", new[] {
            Tint("red", TintType.Basic), Tint("gold", TintType.Premium), Tint("blue", TintType.Basic),
            Tint("green", TintType.Basic), Tint("silver", TintType.Premium),
        });

        // The pick is random, so it is repeated. With exactly three Basic tints and three asked
        // for, every offer must be all three, distinct, in some order, so the keys are sorted
        // before comparing.
        for (int i = 0; i < 10; i++)
        {
            TintReward[] offer = tints.GetRandomQuantity(TintType.Basic, 3);
            Assert.Equal(new[] { "blue", "green", "red" }, offer.Select(t => t.key).OrderBy(k => k).ToArray());
        }
        Assert.Equal(TintType.Premium, tints.GetTint("silver").TintType);
        // An unknown key gives null.
        Assert.Null(tints.GetTint("purple"));
    }
}
