/*
 * Builds and tears down the list of multiplayer event panels shown in the city. Open shows the
 * locally stored events at once. Once both multiplayer tutorials are done, or no tutorial is
 * active, it also asks the events controller for the server board. The reply is split into plain
 * events, which are built at once, and geo-restricted events, which are built only when a cached
 * or fresh player position falls inside the event's radius. Every panel is created through
 * CreateMultiplayerEvents, which records it in m_panels and garbage. Close destroys those panels
 * and clears both lists, so each Open starts from an empty list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;


public partial class MultiplayerEventsWindow : GFFWindow
{
    /// <summary>
    /// Localization key for the error shown when a paid combat is requested but no fighter is
    /// available.
    /// </summary>
    static readonly string ALL_FIGHTERS_BUSY_ERROR_KEY = "ALL_FIGHTERS_BUSY_ERROR";
    /// <summary>
    /// Maximum age, in seconds, of a cached GPS position before a fresh lookup is needed; 1200 s is
    /// 20 minutes, so a position cached 600 s ago is reused and one cached 1500 s ago is not.
    /// </summary>
    static readonly float SECONDS_TO_DISCARD_CACHED_DATE = 1200f;


    /// <summary>
    /// Inspector row that pairs an event name with the panel prefab used for it instead of the
    /// default template.
    /// </summary>
    [System.Serializable]
    public class MultiplayerEventsInfoPrefabs
    {
        public string eventType;
        public MultiplayerEventInfo infoPrefab;
    }


    /// <summary>
    /// Raised at the end of Open, after the server request has been started; it is not raised when
    /// the window is hidden.
    /// </summary>
    public event OnOpenHandler OnOpen;
    public delegate void OnOpenHandler();


    public override void Open()
    {
        base.Open();

        // Resources are switched before the hidden check, so Close restores them whether or not
        // the panels were built.
        CityHud.Instance.EnableSpecificResources(new ResourceTypes[1]);

        // A hidden window skips loading, the server request and OnOpen.
        if (hidden)
        {
            return;
        }

        MultiplayerEvent[] _multiplayerEvents = MultiplayerEvent.LoadAllEvents();
        CreateMultiplayerEvents(_multiplayerEvents);

        bool tutorialsDone = true;
        if (Tutorial.Instance != null && Tutorial.Instance.IsActive())
        {
            tutorialsDone = Tutorial.Instance.isTutorialDone<MultiplayerCity1Tutorial>() && Tutorial.Instance.isTutorialDone<MultiplayerCity2Tutorial>();
        }

        // waitingForRequestResponse allows only one board request at a time; it is cleared when
        // the reply callback runs.
        if (tutorialsDone && !waitingForRequestResponse)
        {
            waitingForRequestResponse = true;
            syncronizingParent.gameObject.SetActive(true);

            // The local events are already on screen; server events are added to the same list
            // when the reply arrives.
            MultiplayerEventsController.Instance.RetrieveMultiplayerEventsBoardEntries(ManageOnlineMultiplayerEvents);
        }
        else
        {
            syncronizingParent.gameObject.SetActive(false);
        }

        if(OnOpen != null)
        {
            OnOpen();
        }
    }


    public override void Close(bool _withAnimation = true)
    {
        // Panels are released after the base close, and both lists are emptied so a later Open
        // builds fresh ones.
        base.Close(_withAnimation);

        CityHud.Instance.RestoreResources();
        comingSoonEvent.SetActive(false);

        for (int i = 0; i < m_panels.Count; i++)
        {
            m_panels[i].OnClose();
        }

        for (int i = 0; i < garbage.Count; i++)
        {
            GameObject.Destroy(garbage[i]);
        }
        m_panels.Clear();
        garbage.Clear();
    }


    /// <summary>
    /// Linear search that returns the first row whose eventType equals the argument, or null so the
    /// caller falls back to the default template.
    /// </summary>
    public MultiplayerEventInfo GetCustomPrefab(string _eventType)
    {
        int rows = customMultiplayerEventInfoPrefabs.Length;

        for (int i = 0; i < rows; i++)
        {
            if (customMultiplayerEventInfoPrefabs[i].eventType == _eventType)
            {
                return customMultiplayerEventInfoPrefabs[i].infoPrefab;
            }
        }

        return null;
    }
    


    public void CreateMultiplayerEvents(MultiplayerEvent[] _multiplayerEvents)
    {
        // Callbacks that arrive after the window was deactivated build nothing.
        if (!gameObject.activeSelf)
        {
            return;
        }

        DateTime? serverTime = TimeManager.Instance.GetServerTime();
                
        // The array passed in is reordered in place by ascending orderIndex.
        MultiplayerEvent[] orderedEvents = OrderMultiplayerEvents(_multiplayerEvents);

        for (int i = 0; i < orderedEvents.Length; i++)
        {
            MultiplayerEvent mEvent = orderedEvents[i];

            if (mEvent.isAvailable && !mEvent.HasExpired(serverTime))
            {
                //Create info prefabs and add it to the list of panels
                MultiplayerEventInfo customPrefab = GetCustomPrefab(mEvent.name);
                // Events without a custom prefab use the default template.
                if (customPrefab == null)
                {
                    customPrefab = defaultEventInfoTemplate;
                }
                // The prefab is activated only for the Instantiate call, so the clone starts
                // active while the template stays hidden in the list.
                customPrefab.gameObject.SetActive(true);

                MultiplayerEventInfo eventInfo = GameObject.Instantiate<MultiplayerEventInfo>(customPrefab);
                // The clone is parented under the template's parent with its local layout kept, so
                // all panels share the template's container.
                eventInfo.transform.SetParent(defaultEventInfoTemplate.transform.parent, false);
                eventInfo.Initialize(mEvent, serverTime, InfoButtonClicked, EnterCombatClicked, ConfigureCombatClicked);

                m_panels.Add(eventInfo);

                customPrefab.gameObject.SetActive(false);

                // garbage holds every panel created since the last Close, across all calls, in
                // creation order.
                garbage.Add(eventInfo.gameObject);
            }
        }

        // The coming-soon placeholder is placed last and may be shown only when exactly one panel
        // exists in total.
        if(garbage.Count == 1)
        {
            comingSoonEvent.transform.SetAsLastSibling();
            comingSoonEvent.SetActive(enableComingSoonEvent);
        }
        else
        {
            comingSoonEvent.SetActive(false);
        }
    }

    /// <summary>
    /// Configures all events that have been retrieved from the server and determines which ones have GPS restrictions.
    /// Gps restricted events force the system to get user located first 
    /// </summary>
    /// <param name="_multiplayersEvents"></param>
    public void ManageOnlineMultiplayerEvents(MultiplayerEvent[] _multiplayersEvents)
    {
        // Unity's overloaded equality reports a destroyed component as null, so a reply that
        // arrives after the window was destroyed is ignored.
        if(this==null)//The object was destroied by opening another window. An action is being executed from an old call
        {
            return;
        }

        // The flag is cleared before the null check, so a failed reply still lets the next Open
        // send a new request.
        waitingForRequestResponse = false;

        List<MultiplayerEvent> eventsToCreate = new List<MultiplayerEvent>();
        List<MultiplayerEvent> gpsRestrictedEventsVars = new List<MultiplayerEvent>();

        if (_multiplayersEvents == null)
        {
            return;
        }

        for (int i = 0; i < _multiplayersEvents.Length; i++)
        {
            if (_multiplayersEvents[i].IsGeoRestricted())
            {
                gpsRestrictedEventsVars.Add(_multiplayersEvents[i]);
            }
            else
            {
                eventsToCreate.Add(_multiplayersEvents[i]);
            }
        }

        MultiplayerEvent[] finalEventsToCreate = eventsToCreate.ToArray();
        // Unrestricted events are built immediately; restricted ones may wait for a position
        // lookup.
        CreateMultiplayerEvents(finalEventsToCreate);

        ManageGeoRestrictedEvents(gpsRestrictedEventsVars);
    }


    /// <summary>
    /// Events with a geo-restriction need to get the player position to be shown.
    /// A recently cached position is used when available; otherwise the player position is requested
    /// and the events are shown once it is retrieved, if their position is valid.
    /// </summary>
    /// <param name="_restrictedEvents"></param>
    public void ManageGeoRestrictedEvents(List<MultiplayerEvent> _restrictedEvents)
    {
        // With nothing restricted, the syncing indicator can be hidden right away.
        if (_restrictedEvents.Count == 0)
        {
            syncronizingParent.gameObject.SetActive(false);

            return; 
        }

        for (int i = 0; i < _restrictedEvents.Count; i++)
        {
            MultiplayerEvent _multiplayerEvent = _restrictedEvents[i];
            // Only events with saved data can have a cached position; the others always wait for a
            // live position.
            MultiplayerEventData eventData = GameFSM.gameData.SearchMultiplayerEvent(_multiplayerEvent.GetName());

            if (eventData != null)
            {
                Vector2 gpsCachedCoordinates = Vector2.zero;
                DateTime cachedDateTime = DateTime.MinValue;
                bool hasCachedGPS = eventData.GetCachedGpsCoordinates(out gpsCachedCoordinates, out cachedDateTime);

                if (hasCachedGPS)
                {
                    TimeSpan timeSinceCached = TimeManager.Instance.GetServerTime() - cachedDateTime;

                    if (timeSinceCached.TotalSeconds < SECONDS_TO_DISCARD_CACHED_DATE)
                    {
                        CreateMultiplayerEvnetInfoIfGPSPositionIsValid(_multiplayerEvent, gpsCachedCoordinates);

                        // The event is removed from the caller's list, and i is decremented so the
                        // element that shifts into slot i is still checked.
                        _restrictedEvents.RemoveAt(i--);
                    }
                }
            }
        }

        // If every restricted event was served from the cache, no position request is needed.
        if (_restrictedEvents.Count == 0)
        {
            syncronizingParent.gameObject.SetActive(false);

            return;
        }

        GameFSM.Instance.SkipInitializationWhenReturningFromBackground(40f);

        // The callback captures the remaining list and may run after the window was closed or
        // destroyed, so it checks both before building.
        GameFSM.Instance.GetPlayerPosition((_isCorrectPosition, _position) =>
        {
            if (this == null)
            {
                return;
            }

            if (_restrictedEvents.Count == 0)
            {
                syncronizingParent.gameObject.SetActive(false);
                return;
            }

            if (gameObject.activeSelf == false)
            {
                return;
            }

            if (_isCorrectPosition)
            {
                // An invalid position builds nothing, but the indicator is still hidden.
                for (int i = 0; i < _restrictedEvents.Count; i++)
                {
                    MultiplayerEvent _multiplayerEvent = _restrictedEvents[i];
                    CreateMultiplayerEvnetInfoIfGPSPositionIsValid(_multiplayerEvent, _position);
                }
            }

            syncronizingParent.gameObject.SetActive(false);
        });
    }


    /// <summary>
    /// Create the event widget if its gps coords and the player gps coord are the same or the distance between is lower than the radius
    /// Save the event widget to the database as well
    /// Cache the event GPS position
    /// </summary>
    /// <param name="_multiplayerEvent"></param>
    /// <param name="_userPosition"></param>
    void CreateMultiplayerEvnetInfoIfGPSPositionIsValid(MultiplayerEvent _multiplayerEvent, Vector2 _userPosition)
    {
        // gpsCoordinates is expected as "lat,lon". For example, "40.5,-3.7" splits into 40.5 and
        // -3.7.
        string[] gpsCoordinatesStr = _multiplayerEvent.gpsCoordinates.Split(',');
        string lat1 = gpsCoordinatesStr[0];
        string lon1 = gpsCoordinatesStr[1];
        int radiusRestriction = _multiplayerEvent.gpsRadius;
        
        // The invariant culture makes '.' the decimal separator whatever the device locale is.
        Vector2 desiredCoordinates = new Vector2(float.Parse(lat1, CultureInfo.InvariantCulture), float.Parse(lon1, CultureInfo.InvariantCulture));
        bool isCorrectPosition = GameFSM.Instance.CheckIfPositionInsideARadius(desiredCoordinates, _userPosition, radiusRestriction);
                            
        if (!isCorrectPosition)
        {
            return;
        }

        // Event data is created and stored the first time a restricted event passes the radius
        // check, so it can hold the cached position.
        MultiplayerEventData eventData = GameFSM.gameData.SearchMultiplayerEvent(_multiplayerEvent.GetName());
        if (eventData == null)
        {
            eventData = MultiplayerEventData.NewFromMultiplayerEvent(_multiplayerEvent);
            GameFSM.gameData.UpdateOrCreateMultiplayerEvent(eventData);
        }

        Vector2 gpsCachedCoordinates = Vector2.zero;
        DateTime cachedDateTime = DateTime.MinValue;
        bool hasCachedGPS = eventData.GetCachedGpsCoordinates(out gpsCachedCoordinates, out cachedDateTime);

        // A cache younger than SECONDS_TO_DISCARD_CACHED_DATE is kept unchanged; only a missing or
        // stale cache is replaced with this position and the current server time.
        if (hasCachedGPS)
        {
            TimeSpan timeSinceCached = TimeManager.Instance.GetServerTime() - cachedDateTime;

            if (timeSinceCached.TotalSeconds >= SECONDS_TO_DISCARD_CACHED_DATE)
            {
                eventData.CacheGpsCoordinates(_userPosition, TimeManager.Instance.GetServerTime());
            }
        }
        else
        {
            eventData.CacheGpsCoordinates(_userPosition, TimeManager.Instance.GetServerTime());
        }

        MultiplayerEvent[] events = new MultiplayerEvent[] { _multiplayerEvent };
        // Builds this single event through the same path as every other panel.
        CreateMultiplayerEvents(events);
    }

    public void InfoButtonClicked(MultiplayerEvent _event)
    {
        CityHud.Instance.multiplayerEventsDetailWindow.Open(_event);
    }

    public void EnterCombatClicked(MultiplayerEvent _event, bool _paid, MatchDifficulties _difficulty)
    {
        // The interaction is tracked even when the combat was not paid for.
        EventTracker.Instance.UIInteraction("Button", "FindCombat", "Multiplayer");

        if (!_paid)
        {
            return;
        }

        // When every fighter is busy, a localized error is shown and the window stays open.
        bool noFighters = FighterManager.Instance.GetNumberOfAvailableFighters() == 0;
        if (noFighters)
        {
            string msgAllFightersBusy = RebornLocalization.Get(ALL_FIGHTERS_BUSY_ERROR_KEY);
            ErrorMessageManager.Instance.ShowError(msgAllFightersBusy, true);
        }
        else
        {
            GameFSM.Instance.GoToMultiplayerCombat(_event, _difficulty, null, null, true);
            // Closed without animation after the transition to combat starts.
            Close(false);
        }
    }

    public void ConfigureCombatClicked(MultiplayerEvent _event)
    {
        EventTracker.Instance.UIInteraction("Button", "ConfigureButton", "MultiplayerEvent");

        // Opens the configuration screen, then closes this window without animation.
        GameFSM.Instance.GoToMultiplayerEventConfig(_event);

        Close(false);
    }

    public GameObject GetFirstEventObjectforTutorial()
    {
        // Returns the first panel created since the last Close, or null when no panel exists yet.
        if (garbage.Count > 0)
        {
            return garbage[0];
        }

        return null;
    }

    /// <summary>
    /// Exchange sort in ascending orderIndex that swaps whenever the later element's index is lower
    /// or equal, and returns the same array it was given.
    /// </summary>
    MultiplayerEvent[] OrderMultiplayerEvents(MultiplayerEvent[] _multiplayerEvents)
    {
        MultiplayerEvent[] orderedEvents = _multiplayerEvents;
        for (int i = 0; i < orderedEvents.Length; i++)
        {
            for (int j = i + 1; j < orderedEvents.Length; j++)
            {
                MultiplayerEvent mevevnt = orderedEvents[i];
                MultiplayerEvent meventJ = orderedEvents[j];
                int mEventIndex = mevevnt.orderIndex;
                int meventIndex = meventJ.orderIndex;
                if (meventIndex <= mEventIndex)
                {
                    MultiplayerEvent tmp = mevevnt;
                    orderedEvents[i] = orderedEvents[j];
                    orderedEvents[j] = tmp;
                }
            }
        }
        return orderedEvents;
    }
}
