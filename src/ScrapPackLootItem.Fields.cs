using UnityEngine;

public partial class ScrapPackLootItem
{
    public MonoBehaviour lootTable;
    public Rarity fixedRarity;
    public ScarpPackChancesQuantity[] chanesAndQuantity;
    private float[] cacheWeights;
}
