using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnOrderTests
{
    class Fighter : ITurnTarget
    {
        readonly GameObject body;
        readonly float initiative;
        public bool skip;

        public Fighter(string name, float initiative)
        {
            body = new GameObject(name);
            this.initiative = initiative;
        }

        public bool IsPlayer => true;
        public event EventHandler OnReadyToStartStep { add { } remove { } }
        public bool ReadyToStartStep() => true;
        public void DoStartStepActions(bool _interrupted) { }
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

        turns.Initialize(slow, a, b, fast);

        // Highest initiative first; equal initiative puts the later name first.
        Assert.Equal(new ITurnTarget[] { fast, b, a, slow }, turns.GetListOfTurnTargets().ToArray());
        Assert.True(turns.IAmTheNext(b));
        b.skip = true;
        Assert.True(turns.IAmTheNext(a));
        a.skip = true;
        slow.skip = true;
        // The list wraps round to its head.
        Assert.True(turns.IAmTheNext(fast));
    }
}
