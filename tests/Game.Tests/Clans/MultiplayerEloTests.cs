using System.Reflection;
using UnityEngine;
using Xunit;

// The multiplayer manager as the game object carries it, beside the shop, the online manager and the event tracker.
public class MultiplayerEloTests
{
    // After each match the player's Elo takes the win or loss step and stays inside the configured range.
    [Fact]
    public void AMatchResultMovesThePlayersEloInsideItsRange()
    {
        BravoShopItem pack;
        PurchaseTests.Shop(out pack);
        var online = new GameObject("OnlineManager");
        online.AddComponent<InternetConnectionChecker>();
        online.AddComponent<GameSparksManager>();
        online.AddComponent<GFFOnlineManager>();
        new GameObject("EventTracker").AddComponent<EventTracker>();

        typeof(MultiplayerManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var go = new GameObject("MultiplayerManager");
        go.SetActive(false);
        MultiplayerManager manager = go.AddComponent<MultiplayerManager>();
        Engine.Set(manager, "m_eloConfiguration", new EloConfiguration
        {
            m_useElo = true,
            m_eloForWinWhenInPositiveElo = 20,
            m_eloForLossWhenPositiveElo = 150,
            m_minElo = 1000,
            m_maxElo = 1400,
        });
        go.SetActive(true);
        EngineLoop.RunFrames(1);
        Assert.Same(manager, MultiplayerManager.Instance);
        // The Elo the server's shard data gave.
        Engine.Set(manager, "m_elo", 1200);

        MultiplayerManager.Instance.ModifyElo(EloModifierType.Win);
        Assert.Equal(1220, manager.Elo);
        MultiplayerManager.Instance.ModifyElo(EloModifierType.Loss);
        MultiplayerManager.Instance.ModifyElo(EloModifierType.Loss);
        Assert.Equal(1000, manager.Elo);
        Engine.Set(manager, "m_elo", 1390);
        MultiplayerManager.Instance.ModifyElo(EloModifierType.Win);
        Assert.Equal(1400, manager.Elo);
    }
}
