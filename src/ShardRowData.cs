/*
 * One leaderboard row with player ID, name, ranking and two scores; ToString labels the second
 * score as Fame.
 */
using System.Runtime.CompilerServices;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;

public class ShardRowData
{

    public string m_playerId;

    public string m_playerName;

    public int m_ranking;

    public int m_score1;

    public int m_score2;

    public override string ToString()
    {
        return string.Format("#{0} {1} Score: {2} Fame: {3}", m_ranking, m_playerName, m_score1, m_score2);
    }
}
