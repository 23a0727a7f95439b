using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreServicesTests
{
    class Owner : MonoBehaviour { }

    class LoggingState : FSM.FSMState
    {
        public string name;
        public List<string> log;
        public override void Enter(Hashtable _parameters) { log.Add("enter " + name + " " + _parameters["from"]); }
        public override void Exit(FSM.FSMState _nextState) { log.Add("exit " + name); }
        public override void Update() { log.Add("update " + name); }
    }

    [Fact]
    public void ChangingStateExitsTheOldOneThenEntersTheNewWithItsParametersAndFramesUpdateOnlyTheCurrent()
    {
        Engine.Fresh();
        var log = new List<string>();
        var first = new LoggingState { name = "first", log = log };
        var second = new LoggingState { name = "second", log = log };
        FSM fsm = FSM.CreateFSM(new GameObject("owner").AddComponent<Owner>());
        fsm.AddFSMState(first, second);

        fsm.ChangeState(first, new Hashtable { { "from", "boot" } });
        EngineLoop.RunFrames(1);
        first.ChangeState(second, new Hashtable { { "from", "first" } });
        EngineLoop.RunFrames(1);

        Assert.Equal(new[] { "enter first boot", "update first", "exit first", "enter second first", "update second" }, log);
        Assert.Same(second, fsm.GetCurrentState());
    }

    [Fact]
    public void TheServerTimeOffsetOfTheLastLoginIsKeptForAnOfflineStart()
    {
        Engine.Fresh();
        GameFSM.liveData = new LiveData();
        GameFSM.liveData.serverTimeSet = true;
        GameFSM.liveData.authenticateUTC = DateTime.UtcNow.AddHours(3);
        TimeManager online = new GameObject("TimeManager").AddComponent<TimeManager>();
        online.Initialize();
        Assert.True(Math.Abs((online.GetServerTime() - DateTime.UtcNow.AddHours(3)).TotalSeconds) < 5);

        // The next start has no connection: same saved data, a new engine and manager.
        EngineLoop.Reset();
        GameFSM.liveData = new LiveData();
        TimeManager offline = new GameObject("TimeManager").AddComponent<TimeManager>();
        offline.Initialize();
        Assert.True(offline.IsInitialized);
        Assert.True(Math.Abs((offline.GetServerTime() - DateTime.UtcNow.AddHours(3)).TotalSeconds) < 5);
    }

    [Fact]
    public void ATextIsLookedUpByKeyDownloadedRowsReplaceItsTextAndAnUnknownKeyShowsItself()
    {
        Engine.Fresh();
        GameObject owner = new GameObject("GameFSM");
        owner.SetActive(false);
        GameFSM game = owner.AddComponent<GameFSM>();

        game.LoadLocalizationForAndroid(new TextAsset("HELLO,Hello\\nthere\nFIGHT,Fight [VALUE] and [VALUE1]\nOLD,Old text\n"), "english");
        LocalizationManager.getInstance().MergeLocalizationEntries(new Dictionary<string, string[]> { { "OLD", new[] { "New text" } } }, false);

        Assert.Equal("Hello\nthere", RebornLocalization.Get("HELLO"));
        Assert.Equal("New text", RebornLocalization.Get("OLD"));
        Assert.Equal("Fight Crixus and Spiculus", RebornLocalization.Get("FIGHT", "Crixus", "Spiculus"));
        Assert.Equal("NO_SUCH_KEY", RebornLocalization.Get("NO_SUCH_KEY"));
    }
}
