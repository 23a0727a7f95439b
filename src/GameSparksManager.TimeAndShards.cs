/*
 * Sends GameSparks log-event requests for shard leaderboards, shard scoring, Elo, test events and
 * debug logs, and provides time-conversion and leaderboard-key helpers. Each request method builds
 * a request object, sets its fields, sends it, and answers the caller through a callback when the
 * response arrives. Most reduce the response to a success flag taken from HasErrors. GetShard and
 * GetShardSeasonResult read ScriptData to build richer results. GetQuarantineKeyIfRequired reads
 * the shared GameFSM.liveData to reroute keys while quarantine is on.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public partial class GameSparksManager : MonoBehaviour
{
    public static DateTime EpochToDateTime(long timeInEpoch)
    {
        // The start value is built without a DateTimeKind, so the result is not marked as UTC. For
        // example, 86400000 ms gives 2 Jan 1970 00:00.
        DateTime start = new DateTime(1970, 1, 1);
        start = start.AddMilliseconds(timeInEpoch);
        return start;
    }

    public static TimeSpan MSToTimeSpan(int timeInMilliSeconds)
    {
        // Milliseconds above 999 carry into larger units, so 90500 becomes 1 minute 30.5 seconds.
        TimeSpan result = new TimeSpan(0, 0, 0, 0, timeInMilliSeconds);
        return result;
    }

 public static string GetQuarantineKeyIfRequired(string key)
    {
        // The key comes back unchanged when liveData is null, quarantine is off or the key is
        // null. Keys not listed in the switch are also returned as given.
        if ((GameFSM.liveData != null) && GameFSM.liveData.quarantine && key != null)
        {
            switch (key)
            {
                case "UpdateLeagueScores":
                case "UpdateLeagueScoresLocal":
                    // Both league-score keys keep their name and gain a suffix, so
                    // "UpdateLeagueScores" becomes "UpdateLeagueScoresQuarantine".
                    key += "Quarantine";
                    break;
                case "GENERAL_RANKING_LB":
                    key = "QuarantineRanking";
                    break;
                case "GENERAL_RANKING_LB_LOCAL":
                    key = "QuarantineRankingLocal";
                    break;
                case "MATCHMAKING_POWER_LB":
                    key = "QuarantineMatchmaking";
                    break;
            }
        }
        return key;
    }

    public void SendTestEvent(System.Action<bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_TEST_EVENT gameEvent = new GameSparks.Api.Requests.LogEventRequest_TEST_EVENT();
        gameEvent.Send((response) =>
        {
            callback(!response.HasErrors);
        });
    }

    public void SendDebugLog(string message, string type, string clanId, System.Action<bool> callback)
    {
        // Null or empty arguments are replaced with defaults, so every field is sent with a
        // non-empty value.
        type = !string.IsNullOrEmpty(type) ? type : "Error";
        clanId = !string.IsNullOrEmpty(clanId) ? clanId : "None";
        message = !string.IsNullOrEmpty(message) ? message : "None";

        GameSparks.Api.Requests.LogEventRequest_DEBUG_LOG gameEvent = new GameSparks.Api.Requests.LogEventRequest_DEBUG_LOG();
        gameEvent.Set_type(type);
        gameEvent.Set_clanId(clanId);
        gameEvent.Set_message(message);
        gameEvent.Send((response) =>
        {
            callback(!response.HasErrors);
        });
    }

    public void FindShard(Action<bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_FIND_SHARD logEvent = new GameSparks.Api.Requests.LogEventRequest_FIND_SHARD();
        logEvent.Send((response) =>
        {
            callback(!response.HasErrors);
        });
    }

    public void GetShard(Action<List<ShardRowData>, ShardData, MultiplayerErrorType> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_GET_SHARD_LEADERBOARD logEvent = new GameSparks.Api.Requests.LogEventRequest_GET_SHARD_LEADERBOARD();
        // The callback captures this variable, and it stays None unless a branch below changes it.
        MultiplayerErrorType errorType = MultiplayerErrorType.None;
        logEvent.Send((response) =>
        {
            if (response.HasErrors)
            {
                // Only an error that carries a DETAILS entry is reported as DataExpired. Any other
                // error reaches the caller as None, with both data arguments null.
                if (response.Errors.ContainsKey("DETAILS"))
                {
                    errorType = MultiplayerErrorType.DataExpired;
                }
               
                callback(null, null, errorType);  
            }
            else
            {
                // A NOT_REQUESTED entry does not stop parsing: the leaderboard and shard detail
                // are still passed on, flagged NotRequested.
                errorType = response.ScriptData.GetString("NOT_REQUESTED")!=null ? MultiplayerErrorType.NotRequested : MultiplayerErrorType.None;
                callback(ShardMessages.GetShardLeaderboard(response), ShardMessages.GetShardDetail(response), errorType);
            }
        });
    }

    public void GetShardSeasonResult(Action<int, int, bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_GET_FINAL_SHARD_RANKING logEvent = new GameSparks.Api.Requests.LogEventRequest_GET_FINAL_SHARD_RANKING();
        logEvent.Send((response) =>
        {
            // On failure rank and bonus are passed as 0 and the third argument, success, is false.
            if (response.HasErrors || response.ScriptData == null)
            {
                callback(0, 0, false);
                return;
            }
            // A missing rank or bonus becomes 0, but success is still reported as true.
            callback((int)(response.ScriptData.GetNumber("rank") ?? 0), (int)(response.ScriptData.GetNumber("bonus") ?? 0), true);
        });
    }

    public void PostToShard(int pointsToAdd, int currentFame, Action<bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_POST_TO_SHARD logEvent = new GameSparks.Api.Requests.LogEventRequest_POST_TO_SHARD();
        // SCORE1 carries the points to add and SCORE2 carries the player's current fame.
        logEvent.Set_SCORE1(pointsToAdd);
        logEvent.Set_SCORE2(currentFame);
        logEvent.Send((response) =>
        {
            callback(!response.HasErrors);
        });
    }

    public void SetElo(int elo, Action<bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_SET_ELO_SCORE logEvent = new GameSparks.Api.Requests.LogEventRequest_SET_ELO_SCORE();
        logEvent.Set_elo(elo);
        logEvent.Send((response) =>
        {
            callback(!response.HasErrors);
        });
    }

    public void EndShardNow(Action<bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_DEBUG_END_SHARD_NOW logEvent = new GameSparks.Api.Requests.LogEventRequest_DEBUG_END_SHARD_NOW();
        logEvent.Send((response) =>
        {
            callback(!response.HasErrors);
        });
    }
}
