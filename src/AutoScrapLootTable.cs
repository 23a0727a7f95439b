/// <summary>
/// Loot table of auto-generated scrap items.
/// </summary>
public partial class AutoScrapLootTable : GenericLootTable<AutoDynamicLootItem>
{
}
