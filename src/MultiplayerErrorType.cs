/// <summary>
/// Why a shard request gave no data.
/// </summary>
public enum MultiplayerErrorType
{
    None,
    NoShard,
    DataExpired,
    NotRequested,
    SeasonEnded,
    Unknown
}
