/// <summary>
/// Loot table of auto-generated consumable items.
/// </summary>
public partial class AutoConsumableLootTable : GenericLootTable<AutoDynamicLootItem>
{
}
