/// <summary>
/// Plain data holder for an ornament's level, prefab name and identifier.
/// </summary>
public class OrnamentData
{
    public int level;
    public string originalPrefab;
    public string id;
}
