/*
 * Wraps GameSparks LogEventRequest calls for push registration, visiting another player's kingdom,
 * team rankings, keep-alive, the config version and team number updates. Each static method builds
 * a request with an event key and optional attributes, then sends it. In the response handler it
 * reads ScriptData into plain values or lists and calls the caller's delegate, if one was given.
 * Success is reported as the negation of response.HasErrors, and values that could not be read
 * stay at their defaults of null, 0 or an empty list. The methods share no state, so they can be
 * called in any order.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class GameSparksManager : MonoBehaviour
{
    /// <summary>
    /// Result type for requests that report only success or failure, used by KeepAlive,
    /// AutoUpdatePvpRankData and UpdateTeamNo.
    /// </summary>
    public delegate void NewGSAPICallback(bool isSuccess);
    /// <summary>
    /// The version is 0 both when the request fails and when the response has no version key, so
    /// callers need isSuccess to tell the two apart.
    /// </summary>
    public delegate void GetServerConfigVersionCallback(int version, bool isSuccess);
    public delegate void GetBase64CallBack(string base64, bool isSuccess);

    /// <summary>
    /// The list holds only the entries whose gameData string was non-empty.
    /// </summary>
    public delegate void GetCityInVisitorCallback(List<OnlineMessageRecoveryData> list, bool isSuccess);

    public delegate void UpdateShardShortLogCallback(bool isSuccess);

    /// <summary>
    /// On success errorType keeps the enum's default value, so callers compare against that default
    /// rather than a dedicated success member.
    /// </summary>
    public delegate void GetShardDataCallback(List<ShardRowData> list, ShardData data,
        MultiplayerErrorType errorType);

    public delegate void GetShardMainDataCallback(int ranking, int score, bool isSuccess);
    
    
    /// <summary>
    /// Sends the RegisterPushNotification event with no attributes.
    /// </summary>
    public static void RegiterPushNotificationLogin(GetBase64CallBack callback)
    {
        new LogEventRequest().SetEventKey("RegisterPushNotification")
            .Send((response) =>
            {
                // Stays null on error, when ScriptData is missing or when the base64 key is
                // absent.
                string base64 = null;
                if (!response.HasErrors)
                {
                    if (response.ScriptData != null)
                    {
                        base64 = response.ScriptData.GetString("base64");
                    }
                }

                if (callback != null)
                {
                    callback(base64, !response.HasErrors);
                }
            });
    }

    /// <summary>
    /// Asks for another player's kingdom data, passing the id as the TargetPlayerId attribute.
    /// </summary>
    public static void GetVisitKingdomData(string targetPlayerId, GetCityInVisitorCallback callback)
    {
        new LogEventRequest().SetEventKey("GetVisitKingdomData").SetEventAttribute("TargetPlayerId", targetPlayerId)
            .Send((response) =>
            {
                // Created before the error check, so the callback always gets a list and never
                // null.
                var cityList = new List<OnlineMessageRecoveryData>();

                if (!response.HasErrors)
                {
                    var scriptData = response.ScriptData;
                    if (scriptData != null && scriptData.ContainsKey("result"))
                    {
                        var gsDataList = scriptData.GetGSDataList("result");
                        for (int i = 0; i < gsDataList.Count; i++)
                        {
                            var gsData = gsDataList[i];
                            if (gsData != null)
                            {
                                OnlineMessageRecoveryData data = new OnlineMessageRecoveryData();
                                // Set from the argument rather than the response, so every entry
                                // carries the requested targetPlayerId.
                                data.PlayerID = targetPlayerId;
                                // Each numeric key is read as a nullable value and a missing key
                                // becomes 0 instead of throwing. For example, a row with level 5
                                // and no time key yields 5 and 0.
                                data.l = gsData.GetInt("level") == null ? 0 : gsData.GetInt("level").Value;
                                data.t = gsData.GetLong("time") == null ? 0 : gsData.GetLong("time").Value;
                                data.f = gsData.GetInt("fame") == null ? 0 : gsData.GetInt("fame").Value;
                                data.a = gsData.GetInt("prestige") == null ? 0 : gsData.GetInt("prestige").Value;
                                data.b = gsData.GetInt("power") == null ? 0 : gsData.GetInt("power").Value;
                                data.c = gsData.GetInt("progress") == null ? 0 : gsData.GetInt("progress").Value;
                                data.e = gsData.GetInt("cityLevel") == null ? 0 : gsData.GetInt("cityLevel").Value;
                                data.d = gsData.GetString("gameData");
                                // Rows without game data are dropped, so the list can be shorter
                                // than the server's result, or empty even when the request
                                // succeeded.
                                if (!string.IsNullOrEmpty(data.d))
                                    cityList.Add(data);
                            }
                        }
                    }
                }

                if (callback != null)
                {
                    callback(cityList, !response.HasErrors);
                }
            });
    }

    public static void UploadShardRow(UpdateShardShortLogCallback callback)
    {
        // The event key is UpdateShardShortLog2 and no attributes are sent, so the server alone
        // decides what gets written.
        new LogEventRequest().SetEventKey("UpdateShardShortLog2")
            .Send((response) =>
            {
                if (callback != null)
                {
                    callback(!response.HasErrors);
                }
            });
    }
    
    /// <summary>
    /// 拿到队伍排名数据
    /// </summary>
    public static void GetRankingDataOfTeam(int teamNo, GetShardDataCallback callback)
    {
        // Declared outside the lambda and captured by it; each call gets its own copy, so
        // concurrent requests do not overwrite each other's error type.
        MultiplayerErrorType errorType = default(MultiplayerErrorType);
        new LogEventRequest().SetEventKey("GetRankingDataOfTeam").SetEventAttribute("teamNo", teamNo)
            .Send((response) =>
            {
                ShardData shardData = new ShardData();
                // The 20 is only the initial capacity, and the list grows if the server returns
                // more rows.
                List<ShardRowData> ranks = new List<ShardRowData>(20);
                if (!response.HasErrors)
                {
                    if (response.ScriptData != null)
                    {
                        // Season is kept as the raw string and may be null; rank, elo and score
                        // fall back to 0 when their keys are absent.
                        shardData.m_season = response.ScriptData.GetString("season");
                        shardData.m_rank = response.ScriptData.GetInt("rank") == null
                            ? 0
                            : response.ScriptData.GetInt("rank").Value;
                        shardData.m_elo = response.ScriptData.GetInt("elo") == null
                            ? 0
                            : response.ScriptData.GetInt("elo").Value;
                        shardData.m_score = response.ScriptData.GetInt("score") == null
                            ? 0
                            : response.ScriptData.GetInt("score").Value;

                        var list = response.ScriptData.GetGSDataList("result");
                        // A missing result list leaves ranks empty while errorType still reports
                        // success.
                        if (list != null)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                var eachRow = list[i];
                                // Rows are appended in server order and not re-sorted by
                                // m_ranking. Each row is added even if its id or name is null.
                                ShardRowData shardRow = new ShardRowData();
                                shardRow.m_playerId = eachRow.GetString("id");
                                shardRow.m_playerName = eachRow.GetString("name");
                                shardRow.m_ranking = eachRow.GetInt("rank") == null
                                    ? 0
                                    : eachRow.GetInt("rank").Value;
                                shardRow.m_score1 = eachRow.GetInt("score1") == null
                                    ? 0
                                    : eachRow.GetInt("score1").Value;
                                shardRow.m_score2 = eachRow.GetInt("score2") == null
                                    ? 0
                                    : eachRow.GetInt("score2").Value;
                                ranks.Add(shardRow);
                            }
                        }
                    }
                }
                else
                {
                    // Error keys are checked in order, so NO_SHARD wins if SEASON_ENDED is also
                    // present, and any other error maps to Unknown.
                    if (response.Errors.ContainsKey("NO_SHARD"))
                    {
                        errorType = MultiplayerErrorType.NoShard;
                    }
                    else if (response.Errors.ContainsKey("SEASON_ENDED"))
                    {
                        errorType = MultiplayerErrorType.SeasonEnded;
                    }
                    else
                    {
                        errorType = MultiplayerErrorType.Unknown;
                    }
                }

                if (callback != null)
                {
                    // On error, ranks is empty and shardData holds only its constructed defaults.
                    callback(ranks, shardData, errorType);
                }
            });
    }

    public static void GetRankingMainDataOfTeam(int m_teamNo, GetShardMainDataCallback callback)
    {
        // A lighter form of GetRankingDataOfTeam that returns only the player's rank and score for
        // the given team.
        new LogEventRequest().SetEventKey("GetRankingMainDataOfTeam").SetEventAttribute("teamNo", m_teamNo)
            .Send((response) =>
            {
                int rank = 0;
                int score = 0;
                if (!response.HasErrors)
                {
                    if (response.ScriptData != null)
                    {
                        rank = response.ScriptData.GetInt("rank") == null
                            ? 0
                            : response.ScriptData.GetInt("rank").Value;

                        score = response.ScriptData.GetInt("score") == null
                            ? 0
                            : response.ScriptData.GetInt("score").Value;
                    }
                }

                if (callback != null)
                {
                    // On failure rank and score are both 0, which looks like a real zero result
                    // unless isSuccess is checked.
                    callback(rank, score, !response.HasErrors);
                }
            });
    }

    public static void KeepAlive(NewGSAPICallback callback)
    {
        // Only success is reported; any ScriptData in the response is ignored.
        new LogEventRequest().SetEventKey("KeepAlive")
            .Send((response) =>
            {
                if (callback != null)
                {
                    callback(!response.HasErrors);
                }
            });
    }

    public static void AutoUpdatePvpRankData(NewGSAPICallback callback)
    {
        // Sends the same KeepAlive event key with no attributes, exactly as KeepAlive does; the
        // caller again receives only the success flag.
        new LogEventRequest().SetEventKey("KeepAlive")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    if (response.ScriptData != null && response.ScriptData.ContainsKey("somethingNastyThisWayComes"))
                    {
                        int somethingNastyThisWayComes = response.ScriptData.GetIntSafe("somethingNastyThisWayComes", 0).GetValueOrDefault(0);
                    }
                }

                if (callback != null)
                {
                    callback(!response.HasErrors);
                }
            });
    }


    /// <summary>
    /// 获取GameSparks配置Version
    /// </summary>
    public static void CheckGameSparkConfig(GetServerConfigVersionCallback callback)
    {
        // Sends the InitGS event to fetch the server-side configuration version.
        new LogEventRequest().SetEventKey("InitGS")
            .Send((response) =>
            {
                int version = 0;
                if (!response.HasErrors)
                {
                    // A missing version key gives 0, the same value as a failed request.
                    version = response.ScriptData.GetInt("version") == null
                        ? 0
                        : response.ScriptData.GetInt("version").Value;
                }

                if (callback != null)
                {
                    callback(version, !response.HasErrors);
                }
            });
    }

    /// <summary>
    /// 通知服务器玩家的队伍变化
    /// </summary>
    public static void UpdateTeamNo(int teamNo, NewGSAPICallback callback)
    {
        // Sends the new team number under the teamNo attribute, the same attribute name the
        // ranking requests use, and reports only success.
        new LogEventRequest().SetEventKey("UpdateTeamNo")
            .SetEventAttribute("teamNo", teamNo)
            .Send((response) =>
                {
                    if (callback != null)
                    {
                        callback(!response.HasErrors);
                    }
                }
            );
    }
}
