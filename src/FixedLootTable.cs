/// <summary>
/// A loot table of fixed chances (the "Fixed" tables): entries weigh their base chance.
/// </summary>
public partial class FixedLootTable : StaticLootTable
{
}
