/*
 * Exercises GFFTaskManager's task lifecycle. Tasks are created for a building with a duration and
 * advance on frames run by EngineLoop. On completion they raise events, leave the manager and play
 * their property's sound under the SoundManager. Each test first calls City, which rebuilds the
 * clock, sound and task managers and fills the shared fields.
 */
using System.Collections.Generic;
using System.Threading;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

// The city's task system as the game wires it: the GFFTaskManager prefab's component, loaded with the
// saved task data, on the frame loop, timed by the TimeManager's server clock; tasks target buildings and
// carry the building's task property (which plays its completion sound when a task ends).
public class TaskTests
{
    GFFTaskManager manager;
    Building building;
    BuildingTaskProperty property;
    SoundManager sound;

    void City()
    {
        Engine.Fresh();
        var clock = new GameObject("TimeManager");
        clock.AddComponent<UnbiasedTime>();
        clock.AddComponent<TimeManager>();
        sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        manager = new GameObject("TaskManager").AddComponent<GFFTaskManager>();
        // An empty load, so no saved task is present when the tests create their own.
        manager.Load(new OnlineTaskManagerData(), new Dictionary<string, AbstractEntity>());
        // A building prefab not yet placed: it answers to its name and is not driven by the city.
        building = new GameObject("LumberMill").AddComponent<Building>();
        building.enabled = false;
        property = new GameObject("LumberMillTask").AddComponent<BuildingTaskProperty>();
        property.id = "LumberMillTask";
        // 44100 samples at 44100 Hz on one channel make a one-second clip for the completion
        // sound.
        property.audioClipWhenCompleted = AudioClip.Create("done", 44100, 1, 44100, false);
    }

    [Fact]
    public void ATaskEndsOnTheFrameLoopOnceItsTimeHasPassedAndItsPropertyActs()
    {
        City();
        var completed = new List<Task<TaskTypes>>();
        manager.OnTaskComplete += t => completed.Add(t);
        Task<TaskTypes> quick = manager.CreateTask(building, 0.05, TaskTypes.PRODUCTION, true, property);
        Task<TaskTypes> slow = manager.CreateTask(building, 3600, TaskTypes.PRODUCTION, true, property);
        // Sleeping 100 ms lets the 0.05 s task's time pass before frames run; the hour-long task
        // stays far from done.
        Thread.Sleep(100);

        Assert.True(EngineLoop.RunFrames(60, () => completed.Count > 0));
        Assert.Equal(new[] { quick }, completed);
        Assert.Equal(Status.COMPLETED, quick.status);
        Assert.Null(manager.GetTask(quick.GetId()));
        Assert.Same(slow, manager.GetTask(slow.GetId()));
        // One child under the SoundManager means the completion sound played once, for the quick
        // task only.
        Assert.Equal(1, sound.transform.childCount);
    }

    [Fact]
    public void APausedTaskKeepsItsProgressAndResumesFromIt()
    {
        City();
        Task<TaskTypes> task = manager.CreateTask(building, 0.5, TaskTypes.PRODUCTION, true, property);
        task.SetProgress(0.5f);
        manager.PauseAllTasks();
        // 400 ms is 0.8 of the task's 0.5 s. Had the pause not held, progress would have passed 1
        // and the task would have ended.
        Thread.Sleep(400);
        EngineLoop.RunFrames(40);

        Assert.Equal(Status.PAUSED, task.status);
        Assert.Same(task, manager.GetTask(task.GetId()));
        Assert.Equal(0.5f, task.GetProgress());
        manager.UnpauseAllTasks();
        Assert.Equal(Status.PROGRESS, task.status);
        // The task resumes from 0.5 rather than restarting; the range leaves room for frame and
        // clock timing.
        Assert.InRange(task.GetProgress(), 0.45f, 0.75f);
    }

    [Fact]
    public void AQuickCompletedTaskEndsAtOnceAndCountsAsCompletedToo()
    {
        City();
        var events = new List<string>();
        manager.OnTaskQuickComplete += t => events.Add("quick");
        manager.OnTaskComplete += t => events.Add("complete");
        Task<TaskTypes> task = manager.CreateTask(building, 3600, TaskTypes.PRODUCTION, true, property);

        // Changing the status directly, with no frame run, fires both events in order, removes the
        // task and sets its progress to 1.
        task.ChangeStatus(Status.QUICK_COMPLETED, true);

        Assert.Equal(new[] { "quick", "complete" }, events);
        Assert.Null(manager.GetTask(task.GetId()));
        Assert.Equal(1f, task.GetProgress());
        Assert.Equal(1, sound.transform.childCount);
    }

    [Fact]
    public void AManualTaskWaitsForThePlayerAndATargetTakesAtMostItsTaskCount()
    {
        City();
        var manual = new List<Task<TaskTypes>>();
        var completed = new List<Task<TaskTypes>>();
        manager.OnManualTask += t => manual.Add(t);
        manager.OnTaskComplete += t => completed.Add(t);
        Task<TaskTypes> task = manager.CreateTask(building, 0.01, TaskTypes.PRODUCTION, false, property);
        Thread.Sleep(50);

        Assert.True(EngineLoop.RunFrames(60, () => manual.Count > 0));
        // Sixty more frames check that the manual event is not raised again and that nothing
        // completes on its own.
        EngineLoop.RunFrames(60);
        Assert.Equal(new[] { task }, manual);
        Assert.Empty(completed);
        Assert.Equal(Status.WAITING_MANUAL_COMPLETE, task.status);

        // A building runs three tasks at once; a waiting task does not count.
        for (int i = 0; i < 3; i++)
            Assert.NotNull(manager.CreateTask(building, 3600, TaskTypes.PRODUCTION, true, property));
        Assert.Null(manager.CreateTask(building, 3600, TaskTypes.PRODUCTION, true, property));
    }

    [Fact]
    public void LoadedTasksBindToTheirEntitiesAndAStatueTaskNeedsASculptor()
    {
        City();
        var data = new OnlineTaskManagerData();
        // Built directly with no property, and with the building as both source and target.
        var kept = new Task<TaskTypes>(building, 3600, TaskTypes.PRODUCTION, true, null, building);
        var statue = new Task<TaskTypes>(building, 3600, TaskTypes.BUILDING_STATUE, true, null, building);
        var orphan = new Task<TaskTypes>(building, 3600, TaskTypes.PRODUCTION, true, null, building) { targetId = "gone" };
        foreach (var t in new[] { kept, statue, orphan })
            data.activeTasks.Add(t.id, t);

        manager.Load(data, new Dictionary<string, AbstractEntity> { { building.GetId(), building } });

        // Load prunes the data it is given: the statue task and the orphan are removed from
        // activeTasks, leaving only kept.
        Assert.Equal(new[] { kept.id }, data.activeTasks.Keys);
        Assert.Same(building, kept.GetTarget());
        Assert.Same(building, kept.GetSource());
    }
}
