/// <summary>
/// Kind of a clan war event pushed with ScriptMessage_CLAN_WAR_EVENT (its "type").
/// </summary>
public enum ClanWarEventType
{
    ArenaStateChange,
    ConfigurationChange,
    Order
}
