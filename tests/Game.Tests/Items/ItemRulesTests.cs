using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemRulesTests
{
    // A sale pays into a resource with no storage capacity (hard coins for a consumable): near int's end the sum
    // must stop at the end, not wrap round to a negative purse.
    [Fact]
    public void APriceAddedToAResourceWithNoCapacityStopsAtTheLargestAmountInsteadOfWrappingNegative()
    {
        Engine.Fresh();
        var services = new GameObject("Services");
        foreach (System.Type part in new[] { typeof(GameSparksManager), typeof(GFFOnlineManager), typeof(HardCoinsSavingsController), typeof(AchievementsManager) })
            services.AddComponent(part);
        var purse = new GameObject("Purse").AddComponent<GFFResourcesManager>();
        purse.Initialize(new GameData { resources = new Dictionary<string, int> { { "HARD_COIN", int.MaxValue - 3 } }, scrambledData = new Dictionary<string, ScrambledInt>() });

        Assert.Equal(3, purse.TryAdd(ResourceTypes.HARD_COIN, 5, null, true));
        Assert.Equal(int.MaxValue, purse.GetResource(ResourceTypes.HARD_COIN));
    }
}
