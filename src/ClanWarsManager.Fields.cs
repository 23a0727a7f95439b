/*
 * Constants and component state for clan wars: reward shares for lost and drawn wars, member-count
 * tier ranges and per-tier token caps. It also holds war durations, timers, score sampling and
 * order cooldown values, matchmaking power limits, graph references, and bool flags that track
 * initialization, war start and finish, and detail requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsManager
{
    // Share of the full reward a losing or drawing clan gets (10 tokens * 0.25 shows 3).
    public const float PERCENTAGE_OF_REWARD_WHEN_LOSS = 0.25f;
    /// <summary>
    /// A draw pays half the full reward, twice the loss share; 4 tokens * 0.5 gives 2.
    /// </summary>
    public const float PERCENTAGE_OF_REWARD_WHEN_DRAW = 0.5f;

    // Member-count ranges [min, max] of each clan war tier.
    public static readonly int[] TIER_1_MEMBERS = { 1, 9 };
    /// <summary>
    /// The three ranges are contiguous and do not overlap, covering 1 to 50 members; a count
    /// outside that span falls in none of them.
    /// </summary>
    public static readonly int[] TIER_2_MEMBERS = { 10, 19 };
    public static readonly int[] TIER_3_MEMBERS = { 20, 50 };

    // Most bronze, silver and gold tokens a war can give, by tier (TIER1..TIER3).
    public const int INDEX_FOR_BRONZE_TOKEN = 0;
    public const int INDEX_FOR_SILVER_TOKEN = 1;
    public const int INDEX_FOR_GOLD_TOKEN = 2;
    /// <summary>
    /// Rows are tiers and columns are the INDEX_FOR_* positions, so
    /// MAX_WINNNING_PRIZES[2][INDEX_FOR_SILVER_TOKEN] is 4.
    /// </summary>
    public static readonly int[][] MAX_WINNNING_PRIZES =
    {
        new int[] { 3, 2, 1 },
        new int[] { 4, 3, 2 },
        new int[] { 5, 4, 3 }
    };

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
    public float maxHardDifficulty;
    public float maxNormalDifficulty;
    public int maxNumberOfOrders;
    public GFFOnlineManager onlineManager;
    public double ordersCooldownInMinutes;
    public bool showLogs;
    public float timeLeft;
    public float timeToUpdateScore;
}

public partial class ClanWarsManager
{
    public float clanWarDurationInHoursDeveloper;
    public float clanWarPreviewDurationInHoursDeveloper;
}

public partial class ClanWarsManager
{
    public int matchmakingMaxPowerDelta;
    public int matchmakingMaxPowerDeltaDevelopment;
}
