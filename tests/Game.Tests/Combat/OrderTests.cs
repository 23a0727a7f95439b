/*
 * Exercises SoftOrderSystem's order registration and CombatTimeController's control of
 * Time.timeScale. The order tests listen to the static OrderRemoved event to record whether each
 * removed order was replaced. They also read the drag and tap counters and run frames between
 * orders. The time test drives the scale through tactic view, pause, resume and an eased change
 * started while paused.
 */
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;
using Xunit;

public class OrderTests
{
    [Fact]
    public void ADraggedPositionOrderIsCountedAndAFreshOneReplacesItWhileModeNoneRefusesAll()
    {
        Engine.Fresh();
        var orders = new GameObject("orders").AddComponent<SoftOrderSystem>();
        var fighter = new GameObject("hero").AddComponent<SpearFighter>();
        // Each OrderRemoved call adds its replaced flag, so the list tells replacements apart from
        // plain removals.
        var removed = new List<bool>();
        System.Action<SoftOrderSystem.OrderData, bool> onRemoved = (order, replaced) => removed.Add(replaced);
        SoftOrderSystem.OrderRemoved += onRemoved;
        // The counters are reset before the first order, so DragOrders counts only this test's
        // registrations.
        orders.ResetOrderCounters(true);
        orders.ChangeMode(SoftOrderSystem.OrderSystemMode.Drag);

        // Position orders wait for the arena to allow them.
        Assert.False(orders.RegisterOrder(OrderTargetType.Position, fighter, new HexCoord(1, 0), 0, false));
        orders.allowPositionOrders = true;
        Assert.True(orders.RegisterOrder(OrderTargetType.Position, fighter, new HexCoord(1, 0), 0, false));
        Assert.Equal(new HexCoord(1, 0), orders.GetOrder(fighter).GetLocation());

        // Three frames pass, so the second order is registered in a later frame than the first.
        // The fourth argument goes up by one with each call: 0, 1, 2, 3.
        UnityEngine.EngineLoop.RunFrames(3);
        Assert.True(orders.RegisterOrder(OrderTargetType.Position, fighter, new HexCoord(2, 0), 1, false));
        Assert.Equal(new HexCoord(2, 0), orders.GetOrder(fighter).GetLocation());
        // The replacement removes one order, with replaced = true. DragOrders counts both
        // registrations (2), and TapOrders stays at 0.
        Assert.Equal(new[] { true }, removed);
        Assert.Equal(2, orders.DragOrders);
        Assert.Equal(0, orders.TapOrders);

        // ClearAll returns false but still removes the fighter's order. That removal is logged
        // with replaced = false.
        Assert.False(orders.RegisterOrder(OrderTargetType.ClearAll, fighter, default(HexCoord), 2, false));
        Assert.False(orders.HasOrder(fighter));
        Assert.Equal(new[] { true, false }, removed);

        orders.ChangeMode(SoftOrderSystem.OrderSystemMode.None);
        // In mode None the order is refused, nothing is stored, and DragOrders stays at 2.
        Assert.False(orders.RegisterOrder(OrderTargetType.Position, fighter, new HexCoord(1, 0), 3, false));
        Assert.False(orders.HasOrder(fighter));
        Assert.Equal(2, orders.DragOrders);
        SoftOrderSystem.OrderRemoved -= onRemoved;
    }

    [Fact]
    public void InACombatSceneLoadedAfterTheStartAFreshOrderStillReplacesTheOld()
    {
        Engine.Fresh();
        // Sixty frames run before the scene loads, so the order system is created well after the
        // engine loop started, inside a newly loaded scene.
        UnityEngine.EngineLoop.RunFrames(60);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Orders");
        var orders = new GameObject("orders").AddComponent<SoftOrderSystem>();
        var fighter = new GameObject("hero").AddComponent<SpearFighter>();
        orders.ChangeMode(SoftOrderSystem.OrderSystemMode.Drag);
        orders.allowPositionOrders = true;
        Assert.True(orders.RegisterOrder(OrderTargetType.Position, fighter, new HexCoord(1, 0), 0, false));

        UnityEngine.EngineLoop.RunFrames(3);
        Assert.True(orders.RegisterOrder(OrderTargetType.Position, fighter, new HexCoord(2, 0), 1, false));
        Assert.Equal(new HexCoord(2, 0), orders.GetOrder(fighter).GetLocation());
    }

    [Fact]
    public void TimeSlowedForADragOrderThenPausedComesBackAndEasesWhilePaused()
    {
        Engine.Fresh();
        var time = new GameObject("combat").AddComponent<CombatTimeController>();
        // A drag order slows the combat to the tactic view and lets it go, as DragToGiveOrderController does.
        time.ChangeToState(CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW, true);
        // Restoring after the tactic view brings the scale back to 1.
        time.Restore(true);
        Assert.Equal(1f, Time.timeScale);

        // Paused under a window and resumed, the combat runs again.
        time.Pause(true);
        Assert.Equal(0f, Time.timeScale);
        time.Pause(false);
        Assert.Equal(1f, Time.timeScale);

        // An eased change asked for while paused reaches its speed.
        time.Pause(true);
        time.ChangeToState(CombatTimeController.CombatTimeControllerStates.X2, false);
        UnityEngine.EngineLoop.RunFrames(60);
        Assert.Equal(2f, Time.timeScale);
    }
}
