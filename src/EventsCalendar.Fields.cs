/*
 * Holds the calendar's state as fields: year and month dropdowns with a button, five content
 * parents each with a matching template for days, events, offers, seasons and event info, colours
 * for days before, within and after the month, three loaded flags, two GameObject lists and a
 * cached year and month.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EventsCalendar : MonoBehaviour
{
    public Dropdown YearDropDown;
    public Dropdown MonthDropDown;
    public Button ChangeDateButton;

    public GameObject MonthContent;
    public GameObject EventContent;
    public GameObject OfferContent;
    public GameObject SeasonContent;
    public GameObject EventInfoContent;

    public EventCalendarDayComponent DayTemplate;
    public EventCalendarEventComponent EventTemplate;
    public EventCalendarEventComponent OfferTemplate;
    public EventCalendarEventComponent SeasonTemplate;
    public EventCalendarEventInfoComponent EventInfoTemplate;

    /// <summary>
    /// Days of the previous and of the next month shown around the month.
    /// </summary>
    public int numberOfPreviewAndPostDays = 7;
    public Color prevMonthColor = Color.gray;
    public Color actualMonthColor = Color.white;
    public Color postMonthColor = Color.gray;

    bool OffersLoaded;
    bool EventsLoaded;
    bool SeasonEventsLoaded;

    List<GameObject> elements;
    List<GameObject> eventInfoElements;

    int cachedYear;
    int cachedMonth;
}
