using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsManager
{
    public ClanWarsGraph[] availableGraphs;
    public float capturePointsScoreSampleTime;
    public float clanWarDurationInHours;
    public bool clanWarGraphConfigured;
    public float clanWarPreviewDurationInHours;
    public ClanWarsData clanWarsData;
    public int defaultDeadZone;
    public int defaultScoreClamp;
    public bool endClanWarNotificated;
    public float heartBeatCounter;
    public bool initialized;
    public bool isFinishingClanWars;
    public bool isInitializing;
    public bool isRequestingClanWarDetails;
    public bool isStartingAClanWars;
    private ClanWarsGraph m_graph;
    public int[][] MAX_WINNNING_PRIZES;
    public float maxHardDifficulty;
    public float maxNormalDifficulty;
    public int maxNumberOfOrders;
    public GFFOnlineManager onlineManager;
    public double ordersCooldownInMinutes;
    public float PERCENTAGE_OF_REWARD_WHEN_DRAW;
    public float PERCENTAGE_OF_REWARD_WHEN_LOSS;
    public bool showLogs;
    public int[] TIER_1_MEMBERS;
    public int[] TIER_2_MEMBERS;
    public int[] TIER_3_MEMBERS;
    public float timeLeft;
    public float timeToUpdateScore;
}

partial class ClanWarsManager
{
    public float clanWarDurationInHoursDeveloper;
    public float clanWarPreviewDurationInHoursDeveloper;
}
