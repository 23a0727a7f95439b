using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

/// <summary>
/// Reads the game's objects out of server responses' script data.
/// </summary>
public static class ScriptDataUtils
{
    /// <summary>
    /// The ongoing matches of a RETRIEVE_ONGOING_MATCHES reply ("ongoingMatches"); empty when
    /// there are none.
    /// </summary>
    public static void GetCombatSimulationData(GSData _scriptData, out List<OngoingMatch> _ongoingMatches)
    {
        _ongoingMatches = new List<OngoingMatch>();
        if (_scriptData == null)
        {
            return;
        }

        List<GSData> list = _scriptData.GetGSDataList("ongoingMatches");
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            _ongoingMatches.Add(OngoingMatch.CreateInstance(list[i]));
        }
    }

    /// <summary>
    /// The match result summaries listed under _key; empty when there are none.
    /// </summary>
    public static List<MatchResultSummary> GetMatchSummaries(this GSData _scriptData, string _key)
    {
        List<MatchResultSummary> summaries = new List<MatchResultSummary>();
        List<GSData> list = _scriptData.GetGSDataList(_key);
        if (list == null)
        {
            return summaries;
        }

        for (int i = 0; i < list.Count; i++)
        {
            summaries.Add(MatchResultSummary.CreateInstance(list[i]));
        }
        return summaries;
    }

    /// <summary>
    /// The player info a LOAD_USER_INFO reply's script data holds, read as the admin calls read it.
    /// </summary>
    public static UserInfo GetUserInfoConvert(this GSData _scriptData)
    {
        return GFFOnlineManager.Instance.ConvertGSToUserInfo(_scriptData);
    }
}
