/// <summary>
/// One entry of a clan's event log: its text and when it happened (ms since the Unix epoch).
/// </summary>
public class EventLog
{
    public string log;
    public long date;

    public EventLog(string _log, long _date)
    {
        log = _log;
        date = _date;
    }
}
