/*
 * Builds a month calendar grid with rows for single-player events, offers and season events, then
 * shows event or offer details when an entry is pressed. Three loaded flags (events, offers,
 * season events) are each set by their own handler. Whichever arrives last makes InitIfReady build
 * the current UTC month. The year and month dropdowns, ChangeMonth and the arrow keys all lead to
 * GenerateMonth. GenerateMonth tracks every spawned object in one list, so the next month can
 * destroy it before building again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EventsCalendar : MonoBehaviour
{
    private void Start()
    {
        // The year dropdown index is the offset from the year in the first option: with a first
        // option of "2020", year 2024 gives index 4. The month index is zero-based.
        YearDropDown.value = DateTime.UtcNow.Year - int.Parse(YearDropDown.options[0].text);
        MonthDropDown.value = DateTime.UtcNow.Month -1;
        // The change button stays hidden until InitIfReady has built the first month.
        ChangeDateButton.gameObject.SetActive(false);

        
    }

    private void OnEnable()
    {
        
        GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
        
        SinglePlayerEventsManager.OnAllSinglePlayerEventRegister += SinglePlayerEventsManager_OnSinglePlayerEventRegister;
        // Pressing a calendar entry passes its event or offer list here, and the handlers below
        // replace the info panel with it.
        EventCalendarEventComponent.OnEventPressed += EventCalendarEventComponent_OnEventPressed;
        EventCalendarEventComponent.OnEventOfferPressed += EventCalendarEventComponent_OnEventOfferPressed;
    }

    void GameFSM_OnOnlineInitialized()
    {
    }

    private void OnDisable()
    {
        SinglePlayerEventsManager.OnAllSinglePlayerEventRegister -= SinglePlayerEventsManager_OnSinglePlayerEventRegister;
        
        
        EventCalendarEventComponent.OnEventPressed -= EventCalendarEventComponent_OnEventPressed;
        EventCalendarEventComponent.OnEventOfferPressed -= EventCalendarEventComponent_OnEventOfferPressed;
        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
    }

    private void EventCalendarEventComponent_OnEventPressed(List<SerializableSinglePlayerEvent> obj)
    {
        GenerateEventInfo(obj);
    }
    
    private void EventCalendarEventComponent_OnEventOfferPressed(List<OnlineOfferDefinition> obj)
    {
        GenerateEventOfferInfo(obj);
    }


    private void ShopOffersManager_OnEventOfferLoaded()
    {
        OffersLoaded = true;
        InitIfReady();
    }

    private void SinglePlayerEventsManager_OnSinglePlayerEventRegister()
    {
        EventsLoaded = true;
        InitIfReady();
    }

    private void SeasonEventsManager_Instance_OnAllSeasonEventsDownloaded()
    {
        SeasonEventsLoaded = true;
        InitIfReady();
    }

    /// <summary>
    /// Each loaded handler calls this, so the calendar is built exactly when the last of the three
    /// flags turns true, whatever order they arrive in.
    /// </summary>
    void InitIfReady()
    {
        if (!OffersLoaded)
            return;
        if (!EventsLoaded)
            return;
        if (!SeasonEventsLoaded)
            return;
        
        YearDropDown.value = DateTime.UtcNow.Year - int.Parse(YearDropDown.options[0].text);
        MonthDropDown.value = DateTime.UtcNow.Month -1;
        ChangeDateButton.gameObject.SetActive(true);
        // Both tracking lists are created here, so GenerateMonth, GenerateContent and the info
        // builders rely on this having run first.
        elements = new List<GameObject>();
        eventInfoElements = new List<GameObject>();
        GenerateMonth(DateTime.UtcNow.Year, DateTime.UtcNow.Month);
    }
    


    /// <summary>
    /// Lays out a leading strip from the previous month, the whole requested month, then a trailing
    /// strip from the next month, rolling the year over at January and December. The year and month
    /// are cached so the arrow keys can step from them.
    /// </summary>
    public void GenerateMonth(int year, int month)
    {
        int daysLastMonth;
        int yearBeforeMonth = year;
        int prevMonth = month;
        if (month == 1)
        {
            prevMonth = 12;
            yearBeforeMonth = year - 1;
        }
        else
        {
            prevMonth = month - 1;
        }

        // Despite its name, this holds the day count of the previous month.
        int daysCurrentMonth = DateTime.DaysInMonth(yearBeforeMonth, prevMonth);

        int previewMonth = month + 1;
        int yearnextMonth = year;
        if (month == 12)
        {
            previewMonth = 1;
            yearnextMonth = year + 1;
        }
        else
        {
            previewMonth = month + 1;
        }



        cachedYear = year;
        cachedMonth = month;
        daysLastMonth = DateTime.DaysInMonth(year, month);

        CleanMonth();
        // This runs from daysCurrentMonth minus numberOfPreviewAndPostDays through the last day,
        // so it shows one more day than the trailing strip. With February 2024 (29 days) before
        // March and a value of 3, days 26 to 29 are shown. Day 0 is skipped for when the count
        // equals the month length.
        for (int i = daysCurrentMonth - numberOfPreviewAndPostDays; i <= daysCurrentMonth; i++)
        {
            if (i == 0)
                continue;

            DateTime day = new DateTime(yearBeforeMonth, prevMonth, i);
            GenerateContent(day, prevMonthColor);
        }


        for (int i = 1; i <= daysLastMonth; i++)
        {
            DateTime day = new DateTime(year, month, i);
            GenerateContent(day, actualMonthColor);
        }



        // The next-month strip always starts on day 1 and shows numberOfPreviewAndPostDays days.
        for (int i = 1; i <= numberOfPreviewAndPostDays; i++)
        {
            DateTime day = new DateTime(yearnextMonth, previewMonth, i);
            GenerateContent(day, postMonthColor);
        }
    }

    /// <summary>
    /// Spawns four objects per date: a day cell and the single-event, offer and season-event cells,
    /// each under its own column. All four go into elements so CleanMonth can remove them.
    /// </summary>
    public void GenerateContent(DateTime _day, Color _color)
    {
        EventCalendarDayComponent day = Instantiate(DayTemplate);
        day.gameObject.SetActive(true);
        day.ConfigureDay(_day);

      
        day.SetColor(_color);
        day.transform.SetParent(MonthContent.transform);

        EventCalendarEventComponent singleEventDay = Instantiate(EventTemplate);
        singleEventDay.gameObject.SetActive(true);
        singleEventDay.ConfigureSingleEventDay(_day);
        singleEventDay.transform.SetParent(EventContent.transform);


        EventCalendarEventComponent offerDay = Instantiate(OfferTemplate);
        offerDay.gameObject.SetActive(true);
        offerDay.ConfigureEventOfferDay(_day);
        offerDay.transform.SetParent(OfferContent.transform);

        EventCalendarEventComponent seasonDay = Instantiate(SeasonTemplate);
        seasonDay.gameObject.SetActive(true);
        seasonDay.ConfigureSeasonEventDay(_day);
        seasonDay.transform.SetParent(SeasonContent.transform);

        elements.Add(day.gameObject);
        elements.Add(singleEventDay.gameObject);
        elements.Add(offerDay.gameObject);
        elements.Add(seasonDay.gameObject);
    }

    public void ChangeMonth()
    {
        // This reads the year from the selected option's text rather than the index, and converts
        // the zero-based month index back to 1 to 12.
        String year = YearDropDown.options[YearDropDown.value].text;
        var month = MonthDropDown.value + 1;

        GenerateMonth(int.Parse(year), month);
    }

    /// <summary>
    /// Destroys every object from the last GenerateMonth and empties the list. A null list, before
    /// InitIfReady, is ignored.
    /// </summary>
    public void CleanMonth()
    {
        if (elements != null)
        {
            if (elements.Count > 0)
            {
                foreach (var VARIABLE in elements)
                {
                    Destroy(VARIABLE);
                }

                elements.Clear();
            }
        }
    }

    
    public void CleanEventInfo()
    {
        if (eventInfoElements != null)
        {
            if (eventInfoElements.Count > 0)
            {
                foreach (var VARIABLE in eventInfoElements)
                {
                    Destroy(VARIABLE);
                }

                eventInfoElements.Clear();
            }
        }
    }

    public void GenerateEventInfo(List<SerializableSinglePlayerEvent> events)
    {
        // Clearing first means each press replaces the panel instead of adding to it.
        CleanEventInfo();
        foreach (SerializableSinglePlayerEvent VARIABLE in events)
        {
            EventCalendarEventInfoComponent eventInfo = Instantiate(EventInfoTemplate);
            eventInfo.gameObject.SetActive(true);
            eventInfo.ConfigureEventInfo(VARIABLE);
            eventInfo.transform.SetParent(EventInfoContent.transform);
            eventInfoElements.Add(eventInfo.gameObject);
        }
    }

    public void GenerateEventOfferInfo(List<OnlineOfferDefinition> offers)
    {
        CleanEventInfo();
        foreach (OnlineOfferDefinition VARIABLE in offers)
        {
            EventCalendarEventInfoComponent eventInfo = Instantiate(EventInfoTemplate);
            eventInfo.gameObject.SetActive(true);
            eventInfo.ConfigureEventOfferInfo(VARIABLE);
            eventInfo.transform.SetParent(EventInfoContent.transform);
            eventInfoElements.Add(eventInfo.gameObject);
        }
    }

    /// <summary>
    /// This and LoginLive clear the calendar and info panel and then finish the bootstrap with the
    /// maintenance flag set. They differ only in the PreviewBuild value.
    /// </summary>
    public void LoginPreview()
    {
        CleanMonth();
        CleanEventInfo();
        GameSparksSettings.PreviewBuild = true;
        GFFOnlineManager.PerformingMaintenance = true;
        GameFSM.Instance.CompleteInitBoostrap();
    }
    
    public void LoginLive()
    {
        CleanMonth();
        CleanEventInfo();
        GameSparksSettings.PreviewBuild = false;
        GFFOnlineManager.PerformingMaintenance = true;
        GameFSM.Instance.CompleteInitBoostrap();
    }

    /// <summary>
    /// Arrow keys work only after events, offers and season events have loaded.
    /// </summary>
    private void Update()
    {
        if (!EventsLoaded)
            return;
        if (!SeasonEventsLoaded)
            return;

        if (OffersLoaded)
        {
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                // Stepping right from December moves to January of the next year: 12/2024 becomes
                // 1/2025. The dropdowns are then synced to the new month so ChangeMonth stays
                // consistent with it.
                if (cachedMonth == 12)
                {
                    cachedYear = cachedYear + 1;
                    cachedMonth = 1;
                }
                else
                {
                    cachedMonth = cachedMonth + 1;
                }
                YearDropDown.value = cachedYear - int.Parse(YearDropDown.options[0].text);
                MonthDropDown.value = cachedMonth - 1;
                GenerateMonth(cachedYear, cachedMonth);
            }

            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                // Stepping left from January wraps to December of the previous year.
                if (cachedMonth == 1)
                {
                    cachedYear = cachedYear - 1;
                    cachedMonth = 12;
                }
                else
                {
                    cachedMonth = cachedMonth - 1;
                }
                YearDropDown.value = cachedYear - int.Parse(YearDropDown.options[0].text);
                MonthDropDown.value = cachedMonth - 1;
                GenerateMonth(cachedYear, cachedMonth);
            }
        }
    }
}
