/*
 * Both readers build a fresh result and return it even when the response has no script data, so
 * callers get an empty list or a default ShardData rather than null. Any integer field that is
 * missing falls back to 0 through ??. Missing strings are stored as GetString returns them.
 */
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

/// <summary>
/// Reads the shard leaderboard (rows of "result") and the player's shard detail (season, rank,
/// elo, score) out of a shard response's script data.
/// </summary>
public static class ShardMessages
{
    public static List<ShardRowData> GetShardLeaderboard(LogEventResponse response)
    {
        List<ShardRowData> ranks = new List<ShardRowData>();
        if (response.ScriptData == null)
        {
            return ranks;
        }

        // Rows come from the "result" list. A missing list also yields an empty list.
        List<GSData> list = response.ScriptData.GetGSDataList("result");
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                GSData eachRow = list[i];
                ShardRowData row = new ShardRowData();
                row.m_playerId = eachRow.GetString("id");
                row.m_playerName = eachRow.GetString("name");
                // A row with no "rank" gets m_ranking 0, which looks the same as a real rank of 0.
                row.m_ranking = eachRow.GetInt("rank") ?? 0;
                row.m_score1 = eachRow.GetInt("score1") ?? 0;
                row.m_score2 = eachRow.GetInt("score2") ?? 0;
                ranks.Add(row);
            }
        }
        return ranks;
    }

    public static ShardData GetShardDetail(LogEventResponse response)
    {
        ShardData shardData = new ShardData();
        if (response.ScriptData == null)
        {
            return shardData;
        }

        shardData.m_season = response.ScriptData.GetString("season");
        shardData.m_rank = response.ScriptData.GetInt("rank") ?? 0;
        shardData.m_elo = response.ScriptData.GetInt("elo") ?? 0;
        shardData.m_score = response.ScriptData.GetInt("score") ?? 0;
        return shardData;
    }
}
