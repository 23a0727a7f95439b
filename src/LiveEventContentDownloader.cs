/*
 * Assembles a live event for a caller in up to three stages, each driven by a coroutine that polls
 * a completion flag once per frame until an async callback sets it. First, the DeltaDNA engagement
 * "LiveEvents" supplies the event id and its preview, start and end dates. Then the matching event
 * record is fetched from the GameSparks "liveEvents" collection and stamped with those dates.
 * Finally its carnival and match set, if referenced, are fetched and attached. The caller's
 * callback always receives a single SerializableLiveEvent, which is null whenever the engagement
 * or the event lookup gave nothing.
 */
#region Using Directives

using GameSparks.Api.Responses;
using HSMiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

#endregion Using Directives

public partial class LiveEventContentDownloader : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Cached scene instance, filled lazily by Instance.
    /// </summary>
    private static LiveEventContentDownloader instance;

    /// <summary>
    /// Event schedule read from DeltaDNA; date fields keep DateTime's default value when
    /// GetLiveEventFromDictionary cannot derive them.
    /// </summary>
    public class LiveEventInfo
    {
        public string eventId;
        public DateTime previewDate;
        public DateTime startDate;
        public DateTime endDate;
    }

    #endregion Fields

    #region Properties

    public static LiveEventContentDownloader Instance
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // The scene search runs only while nothing is cached, and the result is null when no
            // such component exists in the scene.
            if (instance == null)
            {
                instance = FindObjectOfType<LiveEventContentDownloader>();
            }

            return instance;
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Fire-and-forget entry that first asks DeltaDNA for the schedule; the result arrives only
    /// through _callback.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DownloadLiveEvent(string liveEventId, int liveEventVersion, Action<SerializableLiveEvent> _callback)
    {
        StartCoroutine(DonwloadLiveEventCourutine(liveEventId, liveEventVersion, _callback));
    }

    /// <summary>
    /// Entry for callers that already hold the schedule, skipping the DeltaDNA request.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DownloadLiveEvent(string liveEventId, LiveEventInfo liveEventInfo, int liveEventVersion, Action<SerializableLiveEvent> _callback)
    {
        StartCoroutine(DonwloadLiveEventCourutine(liveEventId, liveEventInfo, liveEventVersion, _callback));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerator DonwloadLiveEventCourutine(string liveEventId, int liveEventVersion, Action<SerializableLiveEvent> callback)
    {
        // Set from inside the engagement callback; the loop below yields until it flips.
        bool download_deltaDNA_info = false;
        LiveEventInfo liveEventInfo = null;

        GetLiveEventFromDeltaDNA("LiveEvents", delegate (LiveEventInfo _liveEventInfo)
        {
            liveEventInfo = _liveEventInfo;
            download_deltaDNA_info = true;
        });

        while (!download_deltaDNA_info)
        {
            yield return new WaitForEndOfFrame();
        }

        // Hands off to a new coroutine rather than yielding it, so this one ends here and the
        // callback is invoked by the overload below.
        StartCoroutine(DonwloadLiveEventCourutine(liveEventId, liveEventInfo, liveEventVersion, callback));
    }

    /// <summary>
    /// Fetches the event, then its carnival and matches, strictly in sequence; each stage waits for
    /// its own flag before the next starts.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerator DonwloadLiveEventCourutine(string liveEventId, LiveEventInfo liveEventInfo, int liveEventVersion, Action<SerializableLiveEvent> callback)
    {
        bool donwloadLiveEventFromGameSparks = false;
        bool mustDonwloadTheContent = false;
        SerializableLiveEvent liveEvent = null;

        // Without a schedule nothing is fetched and the callback receives null.
        if (liveEventInfo != null)
        {
            // The requested id matches the scheduled one, so the requested version is fetched and
            // the returned record must carry that same id.
            if (liveEventId == liveEventInfo.eventId)
            {
                GetLiveEventFromGameSparks(liveEventId, liveEventVersion, delegate (SerializableLiveEvent _event)
                {
                    if (_event != null && _event.id == liveEventId)
                    {
                        liveEvent = _event;
                        // Dates always come from the DeltaDNA schedule, overriding whatever the
                        // stored record holds.
                        liveEvent.SetDates(liveEventInfo.previewDate, liveEventInfo.startDate, liveEventInfo.endDate);
                        mustDonwloadTheContent = true;
                    }
                    else
                    {
                        liveEvent = null;
                        mustDonwloadTheContent = false;
                    }
                    donwloadLiveEventFromGameSparks = true;
                });
            }
            else
            {
                // The id differs, so the scheduled event is fetched instead, with -1 as the
                // version and no id check on the result.
                GetLiveEventFromGameSparks(liveEventInfo.eventId, -1, delegate (SerializableLiveEvent _event)
                {
                    if (_event != null)
                    {
                        liveEvent = _event;
                        liveEvent.SetDates(liveEventInfo.previewDate, liveEventInfo.startDate, liveEventInfo.endDate);
                        mustDonwloadTheContent = true;
                    }
                    else
                    {
                        liveEvent = null;
                        mustDonwloadTheContent = false;
                    }
                    donwloadLiveEventFromGameSparks = true;
                });
            }
        }
        else
        {
            // Marks the stage done at once so the wait loop below falls straight through.
            donwloadLiveEventFromGameSparks = true;
            liveEvent = null;
            mustDonwloadTheContent = false;
        }

        while (!donwloadLiveEventFromGameSparks)
        {
            yield return new WaitForEndOfFrame();
        }

        // Content is fetched only for an accepted event; a failed carnival or matches lookup still
        // leaves the event passed to the callback, just without that part.
        if (liveEvent != null && mustDonwloadTheContent)
        {
            if (!string.IsNullOrEmpty(liveEvent.GetCarnivalId()))
            {
                bool downloadCarnival = false;

                // The carnival lookup must finish before the matches lookup begins, because both
                // write into the same liveEvent.
                GetCarnivalFromGameSparks(liveEvent.GetCarnivalId(), 0, delegate (SerializableCarnival carnival)
                {
                    if (carnival != null)
                    {
                        liveEvent.SetCarnival(carnival);
                    }

                    downloadCarnival = true;
                });

                while (!downloadCarnival)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            if (!string.IsNullOrEmpty(liveEvent.GetLiveMatchesId()))
            {
                bool donwloadMathes = false;

                // Any type other than FIXED goes to the random path; both read from the
                // "liveEventsMatches" collection.
                if (liveEvent.GetLiveMatchesType() == LiveMatchesType.FIXED)
                {
                    GetLiveMatchesFixed(liveEvent.GetLiveMatchesId(), delegate (SerializableLiveMatchesFixed liveMatches)
                    {
                        if (liveMatches != null)
                        {
                            liveEvent.SetLiveMatches(liveMatches);
                        }
                        donwloadMathes = true;
                    });
                }
                else
                {
                    GetLiveEventMatchesRandom(liveEvent.GetLiveMatchesId(), delegate (SerializableLiveMatchesRandom liveMatches)
                    {
                        if (liveMatches != null)
                        {
                            liveEvent.SetLiveMatches(liveMatches);
                        }
                        donwloadMathes = true;
                    });
                }

                while (!donwloadMathes)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        // Called exactly once per run, whether liveEvent is filled, partly filled or null.
        if (callback != null)
        {
            callback(liveEvent);
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Requests a DeltaDNA engagement for _decisionPoint and reports a LiveEventInfo, or null,
    /// through _OnComplete.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetLiveEventFromDeltaDNA(string _decisionPoint, Action<LiveEventInfo> _OnComplete)
    {
        DeltaDNA.Engagement _event = new DeltaDNA.Engagement(_decisionPoint);

        DeltaDNA.Singleton<DeltaDNA.DDNA>.Instance.RequestEngagement(_event, (Dictionary<string, object> response, bool requestError) =>
        {
            LiveEventInfo liveEventInfo = null;
            bool isOk = false;
            string responseString = Json.Serialize(response);
            object parameters;

            // A response without "parameters" yields null.
            if (response.TryGetValue("parameters", out parameters))
            {
                Dictionary<string, string> _parameters = new Dictionary<string, string>();

                Dictionary<string, object> _tempParameter = new Dictionary<string, object>();
                _tempParameter = (Dictionary<string, object>)parameters;

                if (_tempParameter != null)
                {
                    foreach (var _tempPam in _tempParameter)
                    {
                        // Values are flattened to strings so the date parser can read them with
                        // int.TryParse. A key present in both "parameters" and "eventParams" takes
                        // the "eventParams" value.
                        _parameters.Add(_tempPam.Key, _tempPam.Value.ToString());
                    }

                    // An empty "parameters" map yields null without looking at "eventParams".
                    if (_parameters.Count > 0)
                    {
                        object eventParams;

                        // Only when "eventParams" is present is a LiveEventInfo built, so a
                        // response carrying parameters alone still reports null.
                        if (response.TryGetValue("eventParams", out eventParams))
                        {
                            Dictionary<string, object> _tempEventParameter = new Dictionary<string, object>();
                            _tempEventParameter = (Dictionary<string, object>)eventParams;

                            foreach (var _tempPam in _tempEventParameter)
                            {
                                _parameters[_tempPam.Key] = _tempPam.Value.ToString();
                            }

                            if (_tempEventParameter != null)
                            {
                                // Receives the merged map, in which "eventParams" values override
                                // "parameters" values for shared keys.
                                liveEventInfo = GetLiveEventFromDictionary(_parameters);
                            }
                        }

                        // Every branch calls _OnComplete once, with liveEventInfo still null
                        // unless the step above ran.
                        if (_OnComplete != null)
                        {
                            _OnComplete(liveEventInfo);
                        }
                    }

                    else
                    {
                        if (_OnComplete != null)
                        {
                            _OnComplete(liveEventInfo);
                        }
                    }
                }
                else
                {
                    if (_OnComplete != null)
                    {
                        _OnComplete(liveEventInfo);
                    }
                }
            }
            else
            {
                if (_OnComplete != null)
                {
                    _OnComplete(liveEventInfo);
                }
            }
        });
    }

    /// <summary>
    /// Builds the schedule by counting back whole days from the end date, so the result is preview
    /// ≤ start ≤ end when both durations are non-negative.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public LiveEventInfo GetLiveEventFromDictionary(Dictionary<string, string> eventParameters)
    {
        string parameterValue = null;

        bool isNumeric = false, isNumeric2 = false;
        int liveDuration = 0, previewDuration = 0;

        var liveEventInfo = new LiveEventInfo();

        if (eventParameters.TryGetValue("liveEventId", out parameterValue))
        {
            liveEventInfo.eventId = parameterValue;
        }

        // The end date is resolved from the "responseEngagementName" value by GetEventEndDate;
        // start and preview are derived only when that call returns true.
        if (eventParameters.TryGetValue("responseEngagementName", out parameterValue))
        {
            if (GetEventEndDate(parameterValue, out liveEventInfo.endDate))
            {
                if (eventParameters.TryGetValue("eventLiveDuration", out parameterValue))
                {
                    liveDuration = 0;
                    isNumeric = int.TryParse(parameterValue, out liveDuration);
                }
                if (eventParameters.TryGetValue("eventPreviewDuration", out parameterValue))
                {
                    previewDuration = 0;
                    isNumeric2 = int.TryParse(parameterValue, out previewDuration);
                }
                // Both durations must parse; if either is missing or non-numeric, startDate and
                // previewDate stay at their default values.
                if (isNumeric)
                {
                    if (isNumeric2)
                    {
                        // Example: end date D, "eventLiveDuration" "7" and "eventPreviewDuration"
                        // "2" give start D−7 days and preview D−9 days.
                        liveEventInfo.startDate = liveEventInfo.endDate.AddDays(-liveDuration);
                        liveEventInfo.previewDate = liveEventInfo.startDate.AddDays(-previewDuration);
                    }
                }
            }
        }

        return liveEventInfo;
    }

    /// <summary>
    /// Fetches one versioned record from "liveEvents"; a response with errors, or a null entry,
    /// yields null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetLiveEventFromGameSparks(string eventId, int version, Action<SerializableLiveEvent> callback)
    {
        SerializableLiveEvent liveEvent = null;

        GFFOnlineManager.Instance.GetCollectionEntryWithVersion<SerializableLiveEvent>("liveEvents", eventId, version, (LogEventResponse _response, SerializableLiveEvent _event) =>
        {
            // Unlike the carnival and matches lookups, a successful response with no entry is also
            // reported as null here.
            if (!_response.HasErrors && _event != null)
            {
                liveEvent = _event;
            }
            callback(liveEvent);
        });
    }

    /// <summary>
    /// The version argument is not forwarded; the lookup is by id alone.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetCarnivalFromGameSparks(string canivalId, int version, Action<SerializableCarnival> callback)
    {
        SerializableCarnival canivale = null;

        GFFOnlineManager.Instance.GetCollectionEntry<SerializableCarnival>("liveEventsCarnival", canivalId, (LogEventResponse _response, SerializableCarnival _carnival) =>
        {
            // On a response with errors the callback still runs, receiving null.
            if (!_response.HasErrors)
            {
                canivale = _carnival;
            }
            callback(canivale);
        });
    }

    /// <summary>
    /// Fetches a fixed match set by id from "liveEventsMatches"; errors yield null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetLiveMatchesFixed(string liveMatchesFixed, Action<SerializableLiveMatchesFixed> callback)
    {
        SerializableLiveMatchesFixed liveMatches = null;

        GFFOnlineManager.Instance.GetCollectionEntry<SerializableLiveMatchesFixed>("liveEventsMatches", liveMatchesFixed, (LogEventResponse _response, SerializableLiveMatchesFixed _liveMatches) =>
        {
            if (!_response.HasErrors)
            {
                liveMatches = _liveMatches;
            }
            callback(liveMatches);
        });
    }

    /// <summary>
    /// Same collection as the fixed lookup, deserialized as the random match type.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetLiveEventMatchesRandom(string liveMatchesRandom, Action<SerializableLiveMatchesRandom> callback)
    {
        SerializableLiveMatchesRandom liveMatches = null;

        GFFOnlineManager.Instance.GetCollectionEntry<SerializableLiveMatchesRandom>("liveEventsMatches", liveMatchesRandom, (LogEventResponse _response, SerializableLiveMatchesRandom _liveMatches) =>
        {
            if (!_response.HasErrors)
            {
                liveMatches = _liveMatches;
            }
            callback(liveMatches);
        });
    }

    #endregion Methods
}
