/// <summary>
/// Forge states of an item; CAN_BE_FORGED is the zero default.
/// </summary>
public enum ItemForgeStatus
{
    CAN_BE_FORGED,
    DISCARD,
    ITEM_MAX_LEVEL,
    LOCKED,
    NOT_ENOUGH_FORGE_LEVEL,
    WILDCARD
}
