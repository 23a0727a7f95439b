/*
 * Keeps two sets of multiplayer events, one loaded locally in Awake and one fetched from the
 * server's board collection, and answers lookups and outdated-data counts across both. New match
 * results come from the online manager, are filtered into a pending list, and are later merged
 * into the saved match log. That merge trims the log, adds fame, saves the game and pushes
 * leaderboard scores. Detailed match files are read from local storage first and downloaded only
 * when missing. Instance is set in Awake and cleared in OnDestroy.
 */
using GameSparks.Api.Responses;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MultiplayerEventsController : MonoBehaviour
{
    //----------------------------------------
    // PROPERTIES
    //----------------------------------------

    private MultiplayerEvent[] localMultiplayerEvents;
    /// <summary>
    /// Null until a board request succeeds, and reset to null at the start of every
    /// RetrieveMultiplayerEventsBoardEntries call, so every reader must handle null.
    /// </summary>
    private MultiplayerEvent[] serverCachedEvents;

    /// <summary>
    /// Pending results with no duplicate ids, filled by TryRegisterNewMatchResult and emptied only
    /// when ProcessAndRetrieveNewMultiplayerResults runs with _process true.
    /// </summary>
    private List<MatchResultSummary> listOfNewMatchResults = new List<MatchResultSummary>();

    private static readonly string MULTIPLAYER_EVENTS_BOARD_COLLECTION_NAME = "multiPlayerEventsBoard";

    private static readonly bool CONSUME_RESULTS_FROM_SERVER = true;
    /// <summary>
    /// The same mode is used to load, save and download match result files, so files written here
    /// can be read back with it.
    /// </summary>
    private static readonly ConversionMode CONVERSION_MODE = ConversionMode.Compressed;

    //----------------------------------------
    // PROPERTY EVENTS
    //----------------------------------------
    public static event Action OnNewMultiplayerResultsRequestEnds;

    //----------------------------------------
    // BUILT IN METHODS
    //----------------------------------------
    private void Awake()
    {
        Instance = this;

        // Local events must be loaded before the expiry cleanup, which iterates this array; the
        // cleanup does nothing if TimeManager.Instance is not yet set.
        localMultiplayerEvents = MultiplayerEvent.LoadAllEvents();
        ClearExpiredMultiplayerEventsData(true);
    }

    private void Start ()
    {
    }

    private void OnDestroy()
    {
        Instance = null;
        // Clearing the static event drops all subscribers, which would otherwise keep referencing
        // listeners after this object is gone.
        OnNewMultiplayerResultsRequestEnds = null;
    }

    //----------------------------------------
    // GET METHOD
    //----------------------------------------
    public int GetOutdadedEvents()
    {
        // Counts events whose saved data IsOutdated for the current user. Local events are skipped
        // once HasEnded returns a positive value, and server events are skipped once expired.
        int multiplayerOutdated = 0;
        DateTime? dateTime = TimeManager.Instance.GetServerTime();
        foreach (var mp in localMultiplayerEvents)   //We iterate over all local events
        {
            MultiplayerEventData mpData = GameFSM.gameData.SearchMultiplayerEvent(mp.GetName());

            if (mpData != null && mpData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), mp) && !(mp.HasEnded(dateTime) > 0))
            {
                multiplayerOutdated++;
            }
        }

        // Without a successful board request only local events are counted.
        if (serverCachedEvents == null) return multiplayerOutdated;

        foreach (var mp in serverCachedEvents)   //We iterate over all server cached events
        {
            MultiplayerEventData mpData = GameFSM.gameData.SearchMultiplayerEvent(mp.GetName());

            if (mpData != null && mpData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), mp) && !mp.HasExpired(dateTime))   //If we have some data about the event but the version do not corresponds with the actual version of the event it means it has been updated
            {
                multiplayerOutdated++;
            }
        }

        return multiplayerOutdated;
    }

    public MultiplayerEvent[] GetAllLocalEvents()
    {
        return localMultiplayerEvents;
    }

    public MultiplayerEvent[] GetCachedEventsFromServer()
    {
        return serverCachedEvents;
    }

    /// <summary>
    /// Linear search by name that returns the first match, or null when the array is null or
    /// nothing matches.
    /// </summary>
    public MultiplayerEvent GetLocalEvent(string _id)
    {
        MultiplayerEvent mpEvent = null;

        if (localMultiplayerEvents != null)
        {
            for (int i = 0; i < localMultiplayerEvents.Length; i++)
            {
                if (localMultiplayerEvents[i].GetName() == _id)
                {
                    mpEvent = localMultiplayerEvents[i];
                    break;
                }
            }
        }

        return mpEvent;
    }
    public MultiplayerEvent GetCachedEventFromServer(string _id)
    {
        MultiplayerEvent mpEvent = null;

        if (serverCachedEvents != null)
        {
            for (int i = 0; i < serverCachedEvents.Length; i++)
            {
                if (serverCachedEvents[i].GetName() == _id)
                {
                    mpEvent = serverCachedEvents[i];
                    break;
                }
            }
        }

        return mpEvent;
    }

    public MultiplayerEvent SearchInLocalAndCachedMultiplayerEventsFromData(MultiplayerEventData _data)
    {
        // Local events take precedence; the server cache is searched only when no local event has
        // this id.
        MultiplayerEvent _event = GetLocalEvent(_data.eventId);

        if (_event == null)
            _event = GetCachedEventFromServer(_data.eventId);

        return _event;
    }


    //----------------------------------------
    // PRIVATE METHODS
    //----------------------------------------
    private void ClearExpiredMultiplayerEventsData(bool _local)
    {
        // _local picks which array to clean; the server array is null until a board request
        // succeeds, which ends the method early.
        MultiplayerEvent[] mpEvents = _local ? localMultiplayerEvents : serverCachedEvents;

        if (mpEvents == null || TimeManager.Instance == null) return;

        DateTime? dateTime = TimeManager.Instance.GetServerTime();

        for (int i = 0; i < mpEvents.Length; i++)
        {
            MultiplayerEvent mpEvent = mpEvents[i];

            // Unavailable events are skipped, so their saved data is kept even after expiry.
            if (!mpEvent.isAvailable) continue;

            if (mpEvent.HasExpired(dateTime) && GameFSM.gameData != null)
            {
                // Removes the saved progress data for the expired event, not the event itself from
                // the array.
                GameFSM.gameData.DeleteMultiplayerEvent(mpEvent.GetName());
            }
        }
    }

    private void CheckForNewMultiplayerResults(bool _consumeInServer)
    {
        GetNewMultiplayerResults(_consumeInServer, (List<MatchResultSummary> _newResults, bool _thereAreNewResults) =>
        {
            if (_thereAreNewResults && _newResults != null)
            {
                for (int i = 0; i < _newResults.Count; i++)
                    TryRegisterNewMatchResult(_newResults[i]);
            }

            // Raised on both success and error, so listeners learn the request ended even when
            // nothing was registered.
            OnNewMultiplayerResultsRequestEnds?.Invoke();
        });
    }

    /// <summary>
    /// Returns true only when the summary was added. It rejects summaries incompatible with the
    /// current version, ids already pending, and ids already registered in the saved game data.
    /// </summary>
    private bool TryRegisterNewMatchResult(MatchResultSummary _summary)
    {
        if (!_summary.IsCompatibleWithCurrentVersion()) return false;

        string newResultId = _summary.GetId();

        if (listOfNewMatchResults.Exists(x => x.GetId() == newResultId))
            return false;

        if (!GameFSM.gameData.IsMatchResultSummaryAlreadyRegistered(newResultId))
        {
            listOfNewMatchResults.Add(_summary);
            return true;
        }

        return false;
    }

    private void GetNewMultiplayerResults(bool _consumeInServer, Action<List<MatchResultSummary>, bool> _callback)
    {
        // Turns the response into a (list, success) pair; on error the list is null and the flag
        // is false.
        GFFOnlineManager.Instance.RetrieveMatchResults(_consumeInServer, (LogEventResponse _response, List<MatchResultSummary> _matchResultsSummary) =>
        {
            if (_response.HasErrors)
            {
                _callback(null, false);
            }
            else
            {
                _callback(_matchResultsSummary, true);
            }
        });
    }

    private void GetNewOngoingMatches(bool _consumeInServer, ConversionMode _conversionMode, Action<List<OngoingMatch>, bool> _callback)
    {
        // Without an online manager the method returns and the callback is never invoked.
        if (GFFOnlineManager.Instance == null)
            return;

        GFFOnlineManager.Instance.RetrieveOngoingMatches(_consumeInServer, _conversionMode, (LogEventResponse _response, List<OngoingMatch> _ongoingMatches) =>
        {
            if (_response.HasErrors)
            {
                _callback(null, false);
            }
            else
            {
                _callback(_ongoingMatches, true);
            }
        });
    }

    //----------------------------------------
    // PUBLIC METHODS
    //----------------------------------------
    public bool ThereAreNewMatchResults()
    {
        return listOfNewMatchResults.Count > 0;
    }

    /// <summary>
    /// Always returns a copy of the pending results. With _process true it also trims the log,
    /// registers the pending results, applies fame, clears the pending list, saves and updates
    /// leaderboards. Without it, only the sorting is done.
    /// </summary>
    public List<MatchResultSummary> ProcessAndRetrieveNewMultiplayerResults(bool _process, out List<MatchResultSummary> _matchResultsLogCopy, out int _fameDiff)
    {
        // Copy is necessary, so we don't mess up the old list.
        List<MatchResultSummary> newMatchResultsSummary = new List<MatchResultSummary>(listOfNewMatchResults);
        _fameDiff = 0;

        _matchResultsLogCopy = GameFSM.gameData.GetMatchResultsLog();

        if (_process)
        {
            // In case added match sumaries would overflow the log (considering its capacity), the oldest summaries will
            // be deleted to make free for new ones.
            int totalMatchResultsSummaryCount = _matchResultsLogCopy.Count + newMatchResultsSummary.Count;
            // Example: max 50, log 48 and 5 new gives -3, so 3 entries are removed from the end of
            // the log.
            int logSpacesAvailable = maxResultsSummariesLogLength - totalMatchResultsSummaryCount;
            if (logSpacesAvailable < 0)
            {
                int spacesToFullFill = Mathf.Abs(logSpacesAvailable);
                // The clamp stops removal at the log's size. With max 50, log 2 and 60 new, it
                // removes only 2, and the log can still exceed the max.
                int deleteIterations = Mathf.Clamp(spacesToFullFill, 0, _matchResultsLogCopy.Count);
                for (int i = 0; i < deleteIterations; i++)
                {
                    int lastIndex = _matchResultsLogCopy.Count - 1;
                    MatchResultSummary matchResultSummary = _matchResultsLogCopy[lastIndex];
                    // CompletelyRemoveMatchResult claims any unclaimed reward before deleting, so
                    // trimmed entries still pay out.
                    CompletelyRemoveMatchResult(matchResultSummary);
                    _matchResultsLogCopy.RemoveAt(lastIndex);
                }
            }

            GameFSM.gameData.RegisterMachsResultsInLog(newMatchResultsSummary);
            // Example: attackerFameDiff values of -10 and 4 give 10 + (-4) = 6 fame.
            _fameDiff = GetFameFromResults(newMatchResultsSummary);
            GameFSM.userSaveGame.GetUserInfo().AddFame(_fameDiff);

            // Cleared only after registration, so a later call cannot register the same results
            // twice.
            listOfNewMatchResults.Clear();

            SaveGameManager.Instance.SaveGame();
            UpdateAllLeaderboardsScores(MultiplayerEvent.LeaderboardUptdateTrigger.ANY_MATCH);
        }

        newMatchResultsSummary.Sort((MatchResultSummary x, MatchResultSummary y) =>
        {
            // A positive result puts x after y, so lists end up newest first; differences are
            // truncated to whole seconds.
            return (int)(y.matchDate - x.matchDate).TotalSeconds;
        });

        _matchResultsLogCopy.Sort((MatchResultSummary x, MatchResultSummary y) =>
        {
            return (int)(y.matchDate - x.matchDate).TotalSeconds;
        });

        return newMatchResultsSummary;
    }

    private int GetFameFromResults(List<MatchResultSummary> _results)
    {
        int fameDiff = 0;

        foreach (var result in _results)
        {
            // Each result contributes the negated attacker fame difference.
            fameDiff += -result.attackerFameDiff;
        }

        return fameDiff;
    }

    public void ClaimOnlineMatchReward(MatchResultSummary _summary)
    {
        // Coins are added only when positive, but the reward is marked claimed in every case, so a
        // zero reward cannot be claimed later.
        int hardcoins = MatchsFactory.Instance.GetHardsCoindsForOnlineMatchs(_summary);
        if (hardcoins > 0)
            GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, hardcoins);
        _summary.rewardClaimed = true;
    }

    public void TryGetMatchResultsFile(string _matchResultUploadId, Action<MatchResult> _onSuccess)
    {
        MatchResult detailedMatchResult = LocalSaveGame<MatchResult>.Load(_matchResultUploadId, CONVERSION_MODE);

        // A loaded file with a null winner is treated as absent locally, which triggers the
        // download.
        if (detailedMatchResult.winner != null)
        {
            _onSuccess?.Invoke(detailedMatchResult);
        }
        else
        {
            // _onSuccess also receives null on download errors or an empty result, so callers must
            // check for null.
            GFFOnlineManager.Instance.DownloadFile(_matchResultUploadId, (GetUploadedResponse _response, MatchResult _matchResult) =>
            {
                if (_response.HasErrors)
                {
                    _onSuccess?.Invoke(null);
                }
                else
                {
                    if (_matchResult != null)
                    {
                        detailedMatchResult = _matchResult;

                        //try save
                        if (GameFSM.Instance.EnableSaveGame)
                            SaveGameManager.Instance.SaveFile(detailedMatchResult, CONVERSION_MODE, true, _matchResultUploadId);

                        _onSuccess?.Invoke(detailedMatchResult);
                    }
                    else
                    {
                        _onSuccess?.Invoke(null);
                    }
                }
            }, CONVERSION_MODE);
        }
    }

    /// <summary>
    /// Pays any unclaimed reward, removes the summary from game data and deletes its local detail
    /// file by uploadId.
    /// </summary>
    public void CompletelyRemoveMatchResult(MatchResultSummary _matchResultSummary)
    {
        if (!_matchResultSummary.rewardClaimed)
            ClaimOnlineMatchReward(_matchResultSummary);

        GameFSM.gameData.RemoveMatchSummary(_matchResultSummary.GetId());
        LocalSaveGame<MatchResult>.Delete(_matchResultSummary.uploadId, false);
    }

    //  CHECKING MATCH RESULTS FROM SERVER
    public void ForceCheckForNewMultiplayerResults()
    {
        CheckForNewMultiplayerResults(CONSUME_RESULTS_FROM_SERVER);
    }

    public void UpdateAllLeaderboardsScores(MultiplayerEvent.LeaderboardUptdateTrigger _trigger)
    {
        // CURRENT_MATCH triggers are ignored here; other triggers update the score for each local
        // event the user takes part in.
        if (_trigger == MultiplayerEvent.LeaderboardUptdateTrigger.CURRENT_MATCH) return;

        foreach (var mpEvent in localMultiplayerEvents)
        {
            UserInfo userInfo = GameFSM.userSaveGame.GetUserInfo();
            if (userInfo.IsTakingPartInEvent(mpEvent.GetName()))
            {
                GFFOnlineManager.Instance.UpdateLeaderboardScore(mpEvent, _trigger);
            }
        }
    }

    public void RetrieveMultiplayerEventsBoardEntries(Action<MultiplayerEvent[]> _callback)
    {
        List<MultiplayerEvent> multiplayersEventsLoadedWithServerData = new List<MultiplayerEvent>();
        // Cleared before the request so that a failed request leaves the cache null rather than
        // stale.
        serverCachedEvents = null;

        GFFOnlineManager.Instance.GetCollection<MultiplayerEventBoardEntry>(MULTIPLAYER_EVENTS_BOARD_COLLECTION_NAME, (LogEventResponse _response, MultiplayerEventBoardEntry[] _multiplayerEventsBoardEntries) =>
        {
            if (!_response.HasErrors)
            {
                for (int i = 0; i < _multiplayerEventsBoardEntries.Length; i++)
                {
                    MultiplayerEvent mp = MultiplayerEvent.LoadEvent<MultiplayerEvent>(_multiplayerEventsBoardEntries[i]);
                    // Entries that LoadEvent cannot turn into an event are skipped rather than
                    // failing the whole batch.
                    if (mp != null)
                        multiplayersEventsLoadedWithServerData.Add(mp);
                }

                serverCachedEvents = multiplayersEventsLoadedWithServerData.ToArray();
            }

            // Runs on both success and failure; after a failure the null cache makes it return at
            // once, and the callback receives null.
            ClearExpiredMultiplayerEventsData(false);
            _callback?.Invoke(serverCachedEvents);
        });
    }

    public void RetrieveAndUpdateMultiplayerEvent(MultiplayerEvent _event, Action<bool> _callback)
    {
        MultiplayerEventBoardEntry multiplayerBoardEntry = null;

        // Only events built from online data have a board entry id to refetch; the entry updates
        // the event in place and the callback reports whether that worked.
        if (_event.IsCreatedWithOnlineData())
        {
            GFFOnlineManager.Instance.GetCollectionEntry(MULTIPLAYER_EVENTS_BOARD_COLLECTION_NAME, _event.GetMultiplayerBoardEntryId(), (LogEventResponse _response, MultiplayerEventBoardEntry _entry) =>
            {
                bool success = false;
                if (!_response.HasErrors)
                {
                    multiplayerBoardEntry = _entry;
                    _event.UpdateWithMultiplayerEventBoardEntry(multiplayerBoardEntry);
                    success = true;
                }

                _callback?.Invoke(success);
            });
        }
        else   //Local event cannot be updated from server
        {
            // Local events count as up to date, so the callback reports success without a request.
            _callback?.Invoke(true);
        }
    }
}
