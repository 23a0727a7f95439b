/// <summary>
/// Rich-text colour of a line in the recovery edit panel's change log (None: no colour).
/// </summary>
public enum LogColor
{
    None,
    Orange,
    Red
}
