using UnityEngine;

public partial class LiveEventManager
{
    public delegate void SeasonEventDailyCombatsReset();

    public delegate void LiveEventConfigured(SerializableLiveEvent _liveEvent);
}
