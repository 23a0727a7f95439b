/*
 * Builds a GFFResourcesManager beside the online, hard coin savings and achievements objects. It
 * is initialized from GameData and its capacities are then replaced. The tests check how adds are
 * capped and how a payment splits into what can and cannot be paid.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The city's resources as the game starts them: the online manager and the hard coin savings beside the
// GFFResourcesManager, initialized from the saved game data, with the capacities the city's storages give.
public class ResourcesTests
{
    /// <summary>
    /// Initialize reads the held amounts, keyed by resource type name, from the data first;
    /// OverwriteCapacities then replaces the caps with the given map.
    /// </summary>
    static GFFResourcesManager Resources(Dictionary<string, int> held, Dictionary<string, int> capacities)
    {
        Engine.Fresh();
        var online = new GameObject("OnlineManager");
        online.AddComponent<GameSparksManager>();
        online.AddComponent<GFFOnlineManager>();
        new GameObject("HardCoinsSavings").AddComponent<HardCoinsSavingsController>();
        new GameObject("Achievements").AddComponent<AchievementsManager>();
        var manager = new GameObject("ResourcesManager").AddComponent<GFFResourcesManager>();
        var data = new GameData { resources = held, scrambledData = new Dictionary<string, ScrambledInt>() };
        manager.Initialize(data);
        manager.OverwriteCapacities(capacities);
        return manager;
    }

    [Fact]
    public void ResourcesAreAddedUpToTheirCapacityAndACapacityRaiseMakesRoom()
    {
        var manager = Resources(new Dictionary<string, int> { { "GOLD", 80 } }, new Dictionary<string, int> { { "GOLD", 100 } });

        // TryAdd returns what it actually added: with 80 held and a cap of 100, only 20 of the 50
        // fit.
        Assert.Equal(20, manager.TryAdd(ResourceTypes.GOLD, 50));
        Assert.Equal(100, manager.GetResource(ResourceTypes.GOLD));
        Assert.Equal(0, manager.TryAdd(ResourceTypes.GOLD, 10));
        Assert.Equal(100, manager.GetResource(ResourceTypes.GOLD));
        // A storage going from 100 to 150 adds the difference to the cap.
        manager.ModifyMaxCapacities(new[] { new GFFResourcesCollection(ResourceTypes.GOLD, 150) }, new[] { new GFFResourcesCollection(ResourceTypes.GOLD, 100) });
        // The raise of 50 lets 50 of the 100 in, ending exactly at the new cap of 150.
        Assert.Equal(50, manager.TryAdd(ResourceTypes.GOLD, 100));
        Assert.Equal(150, manager.GetResource(ResourceTypes.GOLD));
        // A resource with no capacity has no limit.
        Assert.Equal(5000, manager.TryAdd(ResourceTypes.STONE, 5000));
        Assert.Equal(5000, manager.GetResource(ResourceTypes.STONE));
    }

    [Fact]
    public void APaymentTakesWhatThereIsEnoughOfAndRefusesTheRest()
    {
        var manager = Resources(new Dictionary<string, int> { { "GOLD", 50 }, { "WOOD", 3 } }, new Dictionary<string, int>());
        var refused = new List<string>();
        manager.NoResourcesEvent += (type, diff) => refused.Add(type + " " + diff);
        var cost = new[] { new GFFResourcesCollection(ResourceTypes.GOLD, 30), new GFFResourcesCollection(ResourceTypes.WOOD, 5) };

        Assert.False(manager.HasEnoughResources(cost));
        // Each resource is charged on its own. Gold's 50 covers 30 and is taken. Wood's 3 cannot
        // cover 5, so it is left untouched, and the event reports 3 − 5 = −2.
        manager.TrySubstract(cost);

        Assert.Equal(20, manager.GetResource(ResourceTypes.GOLD));
        Assert.Equal(3, manager.GetResource(ResourceTypes.WOOD));
        Assert.Equal(new[] { "WOOD -2" }, refused);
        // The last payment lists only what was actually taken, here gold's 30.
        GFFResourcesCollection[] paid = manager.GetLastPayment();
        Assert.Single(paid);
        Assert.Equal(ResourceTypes.GOLD, paid[0].type);
        Assert.Equal(30, paid[0].quantity);
        // Holding exactly the cost counts as enough: 20 gold against a cost of 20.
        Assert.True(manager.HasEnoughResources(new[] { new GFFResourcesCollection(ResourceTypes.GOLD, 20) }));
    }
}
