/*
 * Runs SmartCoroutine over Steps enumerators that log one entry per frame. It checks that the main
 * routine runs before its sub-coroutines, that those run one after another in the order they were
 * added, and that onEnded reports whether the routine was killed.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

public class SmartCoroutineTests
{
    /// <summary>
    /// Each pass logs the name and index, then yields, so each entry falls in its own frame; with
    /// frames set to 0 nothing is logged.
    /// </summary>
    static IEnumerator Steps(List<string> log, string name, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            log.Add(name + i);
            yield return null;
        }
    }

    [Fact]
    public void ChildrenRunAfterTheMainRoutineInOrderThenItEnds()
    {
        Engine.Fresh();
        var log = new List<string>();
        var routine = new SmartCoroutine(Steps(log, "main", 2));
        routine.CreateAndAddSubCoroutine(Steps(log, "a", 1));
        routine.CreateAndAddSubCoroutine(Steps(log, "b", 2));
        bool? endedByKill = null;
        routine.onEnded += killed => endedByKill = killed;

        // Runs up to 60 frames until onEnded fires; endedByKill stays null until the routine ends.
        Assert.True(UnityEngine.EngineLoop.RunFrames(60, () => endedByKill != null));
        Assert.Equal(new[] { "main0", "main1", "a0", "b0", "b1" }, log);
        Assert.False(endedByKill);
    }

    [Fact]
    public void AKilledRoutineStopsAndSaysSo()
    {
        Engine.Fresh();
        var log = new List<string>();
        var routine = new SmartCoroutine(Steps(log, "main", 100));
        bool? endedByKill = null;
        routine.onEnded += killed => endedByKill = killed;
        UnityEngine.EngineLoop.RunFrames(5);
        routine.Kill();

        Assert.True(UnityEngine.EngineLoop.RunFrames(5, () => endedByKill != null));
        Assert.True(endedByKill);
        // Killed after 5 frames, the routine stops far short of its 100 entries; the bound of 10
        // leaves room for a few extra frames.
        Assert.True(log.Count < 10);
    }
}
