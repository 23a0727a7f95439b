/// <summary>
/// Loot table of auto-generated helmets, drawn from when a generated fighter is given guaranteed items.
/// </summary>
public partial class AutoHelmetLootTable : GenericLootTable<AutoDynamicLootItem>
{
}
