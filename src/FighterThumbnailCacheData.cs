/// <summary>
/// Record pairing a fighter id and hash with a thumbnail cache slot index.
/// </summary>
public class FighterThumbnailCacheData {
    public string fighterId;
    public string fighterHash;
    public int slotIndex;
}
