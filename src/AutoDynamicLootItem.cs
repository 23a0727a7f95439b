/// <summary>
/// Loot entry on an auto-generated item prefab (an EquipableItemPrefab or ConsumableItemPrefab on
/// the same object), turned into a reward by RandomReward.
/// </summary>
public partial class AutoDynamicLootItem : DynamicCurveLootItem
{
    public float baseLootWeight;
}
