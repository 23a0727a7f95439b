/*
 * Declares MultiplayerManager state: a static instance and a static refresh Action shared by all
 * instances, a coroutine with its running flag, Elo value and configuration, a leaderboard list, a
 * prize threshold, rewards, and the season's score, name, end time, ended flag and ranking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerManager
{
    private Coroutine m_coroutine;
    private static Action m_onRefresh;
    private int m_elo;
    [SerializeField] private EloConfiguration m_eloConfiguration;
    private static MultiplayerManager m_instance;
    private bool m_isCoroutineRunning;
    private List<ShardRowData> m_leaderboard = new List<ShardRowData>();
    [SerializeField] private int m_minPointsToWinPrize;
    [SerializeField] private MultiplayerPrize[] m_rewards;
    private int m_score;
    private string m_season;
    private DateTime m_seasonEnd;
    private bool m_seasonHasEnded;
    private int m_seasonRanking;
}
