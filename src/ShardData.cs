/*
 * Holds a season name with a rank, a score and an Elo value.
 */
using System.Runtime.CompilerServices;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine.UI;

public class ShardData
{
    public string m_season;

    public int m_rank;

    public int m_score;

    public int m_elo;
}
