/// <summary>
/// Ban reason, read from the server's banReasonKey by name; the code names no reason of its own.
/// </summary>
public enum BanReason
{
}
