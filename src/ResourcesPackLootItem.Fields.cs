public partial class ResourcesPackLootItem
{
    public int lowerClamp;
    public int upperClamp;
    public int[] quantities;
    public CurveScriptableObject rarityCurve;
    public Rarity rarity1;
    public Rarity rarity2;
}
