public partial class RandomItemOptions
{
    public Rarity rarity;
    public string itemsTag;
    public bool tagOnly;
    public bool isRandomRarity;

    /// <summary>
    /// Each read returns a new instance, so a caller can change its copy without affecting others.
    /// </summary>
    public static RandomItemOptions DEFAULT
    {
        get
        {
            return new RandomItemOptions(Rarity.NONE, null, false);
        }
    }
}
