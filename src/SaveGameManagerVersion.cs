/// <summary>
/// Save format the player's game was saved with (SaveGameManager.SavedVersion).
/// </summary>
public enum SaveGameManagerVersion
{
    V1,
    V2,
    V3
}
