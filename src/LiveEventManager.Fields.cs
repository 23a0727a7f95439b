/*
 * Holds LiveEventManager's state. It declares two delegate types, one without parameters and one
 * taking a SerializableLiveEvent. It also holds a static instance field, three status flags, a
 * float counter and references to the carnival, fixed-match and random-match configurators. The
 * start, preview and end dates are kept as strings, each with a Dev twin, so any code that uses
 * them as dates must parse them first.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class LiveEventManager
{
    public delegate void SeasonEventDailyCombatsReset();

    public delegate void LiveEventConfigured(SerializableLiveEvent _liveEvent);

    public CarnivalConfigurator carnivalConfigurator;

    public SerializableLiveEvent currentEvent;

    public string endDate;

    public string endDateDev;

    public LiveMatchesFixedConfigurator fixedMatchesConfigurator;

    public int heroTokensToHardCoinsConversion;

    /// <summary>
    /// Static, so one value is shared by every LiveEventManager; it stays null until some code
    /// assigns it.
    /// </summary>
    private static LiveEventManager instance;

    public bool isFinished;

    public bool isInLive;

    public bool isInPreview;

    public string liveEventIdDev;

    public string previewDate;

    public string previewDateDev;

    public LiveMatchesRandomConfigurator randomMatchesConfigurator;

    public string startDate;

    public string startDateDev;

    /// <summary>
    /// A float field, so it starts at 0 until some code changes it.
    /// </summary>
    public float timeCounter;
}
