/*
 * These tests cover OrbManager counts kept in a GameData's scrambled orb dictionary. They add orbs
 * by collection or by key, and reject changes that would go below zero. They also check and pay a
 * multi-orb cost and record each OrbsModified event, and check the localized size labels. The
 * static useScrambledData flag is saved, forced on, and restored in finally, so later tests see
 * the earlier value.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OrbTests
{
    [Fact]
    public void EarnedOrbsArePaidOnlyWhenEveryOrbOfTheCostIsThere()
    {
        Engine.Fresh();
        bool scrambled = GameFSM.useScrambledData;
        GameFSM.useScrambledData = true;
        try
        {
            // As a saved game holds it (a new GameData has no scrambled orbs yet: see the report).
            var gameData = new GameData { scrambledOrbs = new Dictionary<string, ScrambledInt>() };
            OrbManager orbs = new GameObject("Orbs").AddComponent<OrbManager>();
            orbs.Initialize(gameData);
            var changes = new List<string>();
            orbs.OnOrbsModified += (key, current, diff, source) => changes.Add(key + ":" + current + ":" + diff);

            orbs.Add(new OrbCollection(OrbManager.OrbColor.PINK, OrbManager.OrbSize.BIG, 3));
            orbs.Add("BLUE_SMALL", 2);
            orbs.Add("BLUE_SMALL", -5);
            Assert.Equal(3, orbs.GetOrbQuantity(OrbManager.OrbColor.PINK, OrbManager.OrbSize.BIG));
            Assert.Equal(2, orbs.GetOrbQuantity("BLUE_SMALL"));

            var cost = new[] {
                new OrbCollection(OrbManager.OrbColor.PINK, OrbManager.OrbSize.BIG, 2),
                new OrbCollection(OrbManager.OrbColor.BLUE, OrbManager.OrbSize.SMALL, 3),
            };
            // The cost fails as a whole because blue is short (2 of 3), even though pink has
            // enough (3 of 2).
            Assert.False(orbs.HasEnoughOrbs(cost));
            // A subtraction larger than the count is refused in the same way and leaves 2.
            orbs.Substract("BLUE_SMALL", 3);
            Assert.Equal(2, orbs.GetOrbQuantity("BLUE_SMALL"));

            cost[1].quantity = 2;
            Assert.True(orbs.HasEnoughOrbs(cost));
            // Each collection is paid: pink 3-2 leaves 1, blue 2-2 leaves 0.
            orbs.Substract(cost);
            Assert.Equal(1, orbs.GetOrbQuantity("PINK_BIG"));
            Assert.Equal(0, orbs.GetOrbQuantity("BLUE_SMALL"));
            // Each event records the key, the count before the change and the amount changed.
            // Subtractions also report a positive amount, for example "PINK_BIG:3:2".
            Assert.Equal(new[] { "PINK_BIG:0:3", "BLUE_SMALL:0:2", "PINK_BIG:3:2", "BLUE_SMALL:2:2" }, changes.ToArray());
            Assert.Equal("PINK_BIG", orbs.GetOrb("PINK_BIG", 1).GetKey());
        }
        finally
        {
            GameFSM.useScrambledData = scrambled;
        }
    }

    [Fact]
    public void ABigOrbIsLabelledBigAndASmallOneSmall()
    {
        // Expected labels come from the localization lookup itself, so the test holds in any
        // language.
        Assert.Equal(RebornLocalization.Get("SCULPTOR_STATUE_BIG"), OrbManager.GetLoclaizedSize(OrbManager.OrbSize.BIG));
        Assert.Equal(RebornLocalization.Get("SCULPTOR_STATUE_SMALL"), OrbManager.GetLoclaizedSize(OrbManager.OrbSize.SMALL));
    }
}
