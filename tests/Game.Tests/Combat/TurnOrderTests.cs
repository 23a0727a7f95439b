/*
 * Checks TurnsManager's order of turns and how it hands over a turn, using a minimal ITurnTarget
 * whose initiative, skip flag and step log the test sets. The first test reads the sorted list and
 * asks IAmTheNext as fighters are marked to skip. The second starts a step and removes the fighter
 * taking it, logging each step that starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnOrderTests
{
    /// <summary>
    /// This fighter is always ready, idle and alive. DoStartStepActions adds its object's name to
    /// steps when a list is given, which is how the second test sees who acted.
    /// </summary>
    class Fighter : ITurnTarget
    {
        readonly GameObject body;
        readonly float initiative;
        public bool skip;
        public List<string> steps;

        public Fighter(string name, float initiative)
        {
            body = new GameObject(name);
            this.initiative = initiative;
        }

        public bool IsPlayer => true;
        /// <summary>
        /// The event accessors store nothing, so no handler is ever called; ReadyToStartStep
        /// answers true instead.
        /// </summary>
        public event EventHandler OnReadyToStartStep { add { } remove { } }
        public bool ReadyToStartStep() => true;
        public void DoStartStepActions(bool _interrupted) => steps?.Add(body.name);
        public void EndStep() { }
        public void InterruptStep(ITurnTarget _who, string reason) { }
        public bool SkipMyTurn() => skip;
        public float GetInitiative() => initiative;
        public GameObject GetGameObject() => body;
        public bool IsIdle() => true;
        public bool IsDead() => false;
    }

    [Fact]
    public void FightersActByInitiativeAndTheNextSkipsThoseWhoMissTheirTurn()
    {
        Engine.Fresh();
        var turns = new GameObject("turns").AddComponent<TurnsManager>();
        var slow = new Fighter("Slow", 2);
        var a = new Fighter("A", 5);
        var b = new Fighter("B", 5);
        var fast = new Fighter("Fast", 9);

        // The fighters are passed unsorted; Initialize is expected to order them.
        turns.Initialize(slow, a, b, fast);

        // Highest initiative first; equal initiative puts the later name first.
        Assert.Equal(new ITurnTarget[] { fast, b, a, slow }, turns.GetListOfTurnTargets().ToArray());
        // Before any step, b, second in the list, is expected to be next.
        Assert.True(turns.IAmTheNext(b));
        b.skip = true;
        // With b skipping its turn, a is next.
        Assert.True(turns.IAmTheNext(a));
        a.skip = true;
        slow.skip = true;
        // The list wraps round to its head.
        Assert.True(turns.IAmTheNext(fast));
    }

    [Fact]
    public void AFighterDyingInItsOwnStepLeavesTheNextFighterHisTurn()
    {
        Engine.Fresh();
        // A step counts a tick in the combat's replay: the combat, unwoken (its Awake wants a whole arena), holds it.
        var combat = new GameObject("combat");
        combat.SetActive(false);
        var manager = combat.AddComponent<CombatManager>();
        // Instance and ReplayManager are set through reflection, because the combat object is left
        // inactive and its own setup never runs.
        typeof(CombatManager).GetProperty("Instance").SetValue(null, manager);
        typeof(CombatManager).GetProperty("ReplayManager").SetValue(manager, combat.AddComponent<ReplayManager>());
        var turns = new GameObject("turns").AddComponent<TurnsManager>();
        var steps = new List<string>();
        var first = new Fighter("First", 9) { steps = steps };
        var second = new Fighter("Second", 5) { steps = steps };
        var third = new Fighter("Third", 2) { steps = steps };
        // The fighters are passed in reverse order; sorted, they run First (9), Second (5), Third
        // (2).
        turns.Initialize(third, second, first);

        // The first step goes to First, the highest initiative, which adds "First" to the log.
        turns.StartNextStep();
        turns.RemoveTurnTargetAndEndStep(first);

        // The fighter after him, shifted into his place, acts next.
        Assert.Equal(new[] { "First", "Second" }, steps);
    }
}
