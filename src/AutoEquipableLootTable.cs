/// <summary>
/// Loot table of auto-generated equipment, drawn from when a generated fighter is given guaranteed items.
/// </summary>
public partial class AutoEquipableLootTable : GenericLootTable<AutoDynamicLootItem>
{
}
