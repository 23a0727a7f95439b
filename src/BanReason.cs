/// <summary>
/// Ban reason, read from the server's banReasonKey by name; the code names no reason of its own, so the only one is
/// the undefined reason, as BanType's.
/// </summary>
public enum BanReason
{
    BAN_REASON_UNDEFINED
}
