/*
 * Round-trips a MatchResult with replay data through GFFSerializator. The data holds two actions
 * under key 3 and a verification mark under key 5. The test checks that the loaded result keeps
 * the order of the actions, their parameters, the mark's values and the winner.
 */
using System.Collections.Generic;
using System.Text;
using Xunit;

public class ReplayTests
{
    [Fact]
    public void AMatchWithItsReplaySavesAndLoadsBackWithItsActionsAndChecks()
    {
        Engine.Fresh();
        var replay = new ReplayManager.ReplayMatchInfo();
        var order = new ReplayManager.ReplayMatchInfo.ReplayAction { actionType = ReplayManager.ActionTypes.ORDER };
        order.parameters["fighter"] = "hero";
        // Both actions go under the same key 3, and the list is expected to keep them in the order
        // they were added: ORDER, then AUTO_ON.
        replay.AddNewAction(3, order, null);
        replay.AddNewAction(3, new ReplayManager.ReplayMatchInfo.ReplayAction { actionType = ReplayManager.ActionTypes.AUTO_ON }, null);
        var mark = new ReplayManager.ReplayMatchInfo.ReplayVerificationInfo();
        mark.attackersFinalLife["hero"] = 41;
        replay.replayVerificationsMarks[5] = mark;
        var result = new MatchResult
        {
            winner = new MatchResult.UserInfo { id = "me" },
            roundResults = new List<MatchResult.RoundResult>(),
        };
        result.SetReplayInfo(replay);

        // Written as the debug replay file is, read back as the game loads a replay.
        string json = GFFSerializator<MatchResult>.Serialize(result, null);
        MatchResult loaded = GFFSerializator<MatchResult>.Deserialize(Encoding.UTF8.GetBytes(json), null);

        Assert.True(loaded.HasReplay());
        ReplayManager.ReplayMatchInfo back = loaded.GetReplayInfo();
        Assert.True(back.ThereIsReplay());
        // Action types are compared by their enum names.
        Assert.Equal(new[] { "ORDER", "AUTO_ON" }, back.replayActionsDictionary[3].ConvertAll(a => a.actionType.ToString()));
        Assert.Equal("hero", back.replayActionsDictionary[3][0].parameters["fighter"]);
        Assert.Equal(41, back.replayVerificationsMarks[5].attackersFinalLife["hero"]);
        Assert.Equal("me", loaded.winner.id);
    }
}
