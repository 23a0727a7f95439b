/// <summary>
/// Who an online message is sent to.
/// </summary>
public enum OnlineMessageTarget
{
    TARGET_INDIVIDUAL,
    TARGET_GROUP,
    TARGET_BROADCAST,
    TARGET_ALL,
    TARGET_CUSTOM
}
