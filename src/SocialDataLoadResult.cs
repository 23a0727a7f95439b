/// <summary>
/// Outcome of loading another account's (social) save data at login.
/// </summary>
public enum SocialDataLoadResult
{
    Success,
    Failed,
    InitialSlot,
    SocialDataSelected,
    LocalDataSelected,
    LoadNotSucceeded,
    Cancel
}
