/*
 * Fetches and caches this player's multiplayer data: the season, Elo, score, leaderboard and
 * season result. It adjusts Elo locally and pushes it back to the server. Once authentication is
 * reported, RefreshServerData runs MultiplayerCoroutine. That coroutine asks GFFOnlineManager for
 * the shard. If the season has ended it fetches the season result, and if no shard exists it finds
 * one. It then works out the season end date and fires OnRefresh. Server callbacks write this
 * object's fields and the coroutine's captured locals, which the coroutine polls frame by frame.
 */
using GameSparks.Api.Responses;
using GameSparks.RT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MultiplayerManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake and cleared when that instance is destroyed, so it is
    /// null before that and after.
    /// </summary>
    public static MultiplayerManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// True from the start of MultiplayerCoroutine until it finishes or gives up. An early exit or
    /// timeout also resets it.
    /// </summary>
    public bool WaitingForServer
    {
        get
        {
            return m_isCoroutineRunning;
        }
    }

    public List<ShardRowData> Leaderboard
    {
        get
        {
            return m_leaderboard;
        }
    }

    public MultiplayerPrize[] Rewards
    {
        get
        {
            return m_rewards;
        }
    }

    public int Elo
    {
        get
        {
            return m_elo;
        }
    }

    /// <summary>
    /// Negative once the end has passed. Until a season string has been parsed, m_seasonEnd keeps
    /// whatever value it already had.
    /// </summary>
    public TimeSpan TimeLeft
    {
        get
        {
            return m_seasonEnd - DateTime.UtcNow;
        }
    }

    public DateTime SeasonEndDate
    {
        get
        {
            return m_seasonEnd;
        }
    }

    public bool SeasonHasEnded
    {
        get
        {
            return m_seasonHasEnded;
        }
    }

    public int SeasonRanking
    {
        get
        {
            return m_seasonRanking;
        }
    }

    public int Score
    {
        get
        {
            return m_score;
        }
    }

    public int MinScore
    {
        get
        {
            return m_minPointsToWinPrize;
        }
    }

    /// <summary>
    /// Static, so it survives instance changes. It is called at the end of a refresh that did not
    /// time out, and by CallRefresh.
    /// </summary>
    public static Action OnRefresh
    {
        get
        {
            return m_onRefresh;
        }
        set
        {
            m_onRefresh = value;
        }
    }

    private void Awake()
    {
        // Only the first instance registers handlers, so a duplicate manager never subscribes and
        // never becomes Instance.
        if (m_instance == null)
        {
            m_instance = this;

            GFFOnlineManager.OnAuthenticated += OnAuthenticated;
            // A purchase counts only once the shop reports it as valid; OnStorePurchase then
            // applies the purchase Elo modifier.
            ShopManager.Instance.OnGHPurchaseSuccesfull += OnStorePurchase;
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance undoes the subscriptions, matching the condition in Awake.
        if (m_instance == this)
        {
            m_instance = null;

            GFFOnlineManager.OnAuthenticated -= OnAuthenticated;
            // The shop may already have been destroyed during teardown, so it is checked before
            // unsubscribing.
            if(ShopManager.Instance != null)
                ShopManager.Instance.OnGHPurchaseSuccesfull -= OnStorePurchase;
        }
    }

    /// <summary>
    /// Covers authentication that finished before this object subscribed: if the online manager is
    /// already ready, the handler is run directly.
    /// </summary>
    public void Initialize()
    {
        if(GFFOnlineManager.Instance != null)
        {
            if(GFFOnlineManager.Instance.IsReady())
            {
                OnAuthenticated(null);
            }
        }
    }

    public void RefreshServerData()
    {
        // Stopping any previous run keeps one coroutine at a time writing the shared fields and
        // locals.
        if (m_coroutine != null)
            StopCoroutine(m_coroutine);

        m_coroutine = StartCoroutine(MultiplayerCoroutine());
    }

    public void PostMatchResult(int score)
    {
        // Fame comes from the local save and is posted along with the score.
        int fame = GameFSM.userSaveGame.GetUserInfo().GetFame();

        // The server's answer is not waited for.
        GFFOnlineManager.Instance.PostToShard(score, fame, delegate (bool success)
        {
        });
    }

    public void ModifyElo(EloModifierType modifierType)
    {
        SetElo(m_eloConfiguration.ModifyElo(modifierType, m_elo));
    }

    public float GetEloModifier()
    {
        return m_eloConfiguration.GetEloModifier(m_elo);
    }

    public void PlayerAuthenticated(TimeSpan timeAway)
    {
        // A player away for at least the configured number of days gets the welcome-back Elo
        // change.
        if(timeAway.TotalDays >= m_eloConfiguration.m_timeAwayDays)
        {
            ModifyElo(EloModifierType.WelcomeBack);
        }
    }

    public void CallRefresh()
    {
        if (m_onRefresh != null)
            m_onRefresh();
    }

    void OnAuthenticated(string userId)
    {
        // The handler removes itself, so only the first authentication, or the first Initialize
        // call on a ready manager, starts a refresh.
        GFFOnlineManager.OnAuthenticated -= OnAuthenticated;
        RefreshServerData();
    }

    void OnStorePurchase(BravoShopItem item, bool isValid, string receipt, string signature, string transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        if (isValid)
        {
            ModifyElo(EloModifierType.Purchase);
        }
    }

    void SetElo(int elo)
    {
        EventTracker.Instance.ChangeElo(elo);

        // The tracker is told the incoming value, then the value is clamped to the configured
        // range. If the maximum were 2000, a computed 2150 would be stored and sent as 2000.
        if (elo > m_eloConfiguration.m_maxElo)
        {
            elo = m_eloConfiguration.m_maxElo;
        }
        else if (elo < m_eloConfiguration.m_minElo)
        {
            elo = m_eloConfiguration.m_minElo;
        }

        m_elo = elo;

        // The server update is not waited for; the local m_elo is already set.
        GFFOnlineManager.Instance.SetElo(elo, delegate (bool success)
        {
        });
    }

    IEnumerator MultiplayerCoroutine()
    {
        m_isCoroutineRunning = true;

        // Each server request below gets its own budget of 5 seconds.
        float maxWaitTime = 5;

        bool waiting = true;
        bool hasShard = false;
        bool noShardFound = false;

        // Cleared up front so a previous run's season-ended state does not linger if this run ends
        // early.
        m_seasonHasEnded = false;

        // Without a ready connection the run ends at once, and OnRefresh is not called.
        if (!GFFOnlineManager.Instance.IsReady())
        {
            m_isCoroutineRunning = false;
            m_coroutine = null;
            yield break;
        }

        // The callback and the polling loop below share waiting, hasShard and noShardFound through
        // the closure.
        GFFOnlineManager.Instance.GetShard(delegate (List<ShardRowData> rows, ShardData shardData, MultiplayerErrorType errorType)
        {
            waiting = false;

            switch(errorType)
            {
                // A shard found: the season, Elo, score and leaderboard all come from the server.
                case MultiplayerErrorType.None:
                {
                    hasShard = true;

                    m_season = shardData.m_season;
                    m_elo = shardData.m_elo;
                    m_score = shardData.m_score;

                    m_leaderboard = rows;

                    m_seasonHasEnded = false;
                    noShardFound = false;

                    break;
                }
                // No current shard because the season is over, which leads to the season-result
                // request.
                case MultiplayerErrorType.SeasonEnded:
                {
                    hasShard = false;
                    m_seasonHasEnded = true;

                    noShardFound = false;

                    break;
                }
                // The player has no shard yet. The score is reset and FindShard is tried next.
                case MultiplayerErrorType.NoShard:
                {
                    m_score = 0;
                    hasShard = false;
                    m_seasonHasEnded = false;

                    noShardFound = true;

                    break;
                }
                // Any other error leaves both flags false, so the run skips straight to date
                // parsing with the cached season.
                default:
                {
                    break;
                }
            }
        });

        while (waiting)
        {
            // Unscaled time keeps the timeout running even when the game's time scale is zero.
            maxWaitTime -= Time.unscaledDeltaTime;

            if (maxWaitTime < 0)
            {
                m_isCoroutineRunning = false;
                m_coroutine = null;
                yield break;
            }

            // Yields one frame per check until the callback clears waiting.
            yield return null;
        }

        if (!hasShard)
        {
            if (m_seasonHasEnded)
            {
                // Fresh budget for the second request.
                maxWaitTime = 5;

                waiting = true;

                GFFOnlineManager.Instance.GetShardSeasonResult(delegate (int ranking, int score, bool success)
                {
                    waiting = false;

                    if (success)
                    {
                        // Ranking and score are only taken on success; otherwise the earlier
                        // values stay.
                        m_seasonRanking = ranking;
                        m_score = score;
                    }
                });

                while (waiting)
                {
                    maxWaitTime -= Time.unscaledDeltaTime;

                    if (maxWaitTime < 0)
                    {
                        m_isCoroutineRunning = false;
                        m_coroutine = null;
                        yield break;
                    }

                    yield return null;
                }
            }
            else if (noShardFound)
            {
                maxWaitTime = 5;

                waiting = true;

                // The wait ends when FindShard answers. The follow-up GetShard is not waited for;
                // it updates the season, Elo and leaderboard whenever it returns.
                GFFOnlineManager.Instance.FindShard(delegate (bool success)
                {
                    waiting = false;

                    if (success)
                    {
                        GFFOnlineManager.Instance.GetShard(delegate (List<ShardRowData> rows, ShardData shardData, MultiplayerErrorType errorType)
                        {
                            if (errorType == MultiplayerErrorType.None)
                            {
                                m_season = shardData.m_season;
                                m_elo = shardData.m_elo;
                                m_leaderboard = rows;
                            }
                        });
                    }
                });

                while (waiting)
                {
                    maxWaitTime -= Time.unscaledDeltaTime;

                    if (maxWaitTime < 0)
                    {
                        m_isCoroutineRunning = false;
                        m_coroutine = null;
                        yield break;
                    }

                    yield return null;
                }
            }
        }

        // One extra frame before parsing and notifying.
        yield return null;

        if (!string.IsNullOrEmpty(m_season))
        {
            // Only the part after the last '.' is used, read as year-month-day separated by '-'.
            string[] splitSeason = m_season.Split('.');
            string seasonNumber = splitSeason[splitSeason.Length - 1];

            splitSeason = seasonNumber.Split('-');
            int year = 1970;
            int month = 1;
            int day = 1;

            // Fewer than three parts, or any part that fails to parse, leaves m_seasonEnd
            // unchanged.
            if (splitSeason.Length >= 3)
            {
                if (int.TryParse(splitSeason[0], out year)
                && int.TryParse(splitSeason[1], out month)
                && int.TryParse(splitSeason[2], out day))
                {
                    m_seasonEnd = new DateTime(year, month, day, 0, 0, 0, 0, DateTimeKind.Utc);
                    // The season ends seven days after the parsed date, at midnight UTC.
                    m_seasonEnd = m_seasonEnd.AddDays(7f);
                }
            }
        }

        if (m_onRefresh != null)
            m_onRefresh();

        // Reached only when no wait timed out.
        m_isCoroutineRunning = false;
    }
}
