/// <summary>
/// Loot table of auto-generated util items.
/// </summary>
public partial class AutoUtilLootTable : GenericLootTable<AutoDynamicLootItem>
{
}
