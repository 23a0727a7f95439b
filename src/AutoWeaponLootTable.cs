/// <summary>
/// Loot table of auto-generated weapon items.
/// </summary>
public partial class AutoWeaponLootTable : GenericLootTable<AutoDynamicLootItem>
{
}
