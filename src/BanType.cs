/// <summary>
/// Ban type, read from the server's banTypeKey by name. An undefined type is a ban with no end.
/// </summary>
public enum BanType
{
    BAN_TYPE_UNDEFINED
}
