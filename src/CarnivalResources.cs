/// <summary>
/// The resources of a carnival (season) event, mapped to ResourceTypes by the live event.
/// </summary>
public enum CarnivalResources
{
    Ticket,
    NormalKey,
    SpecialKey
}
