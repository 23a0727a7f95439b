/// <summary>
/// Loot table of auto-generated entries (gladiator looks, active and passive skills), drawn from when
/// a fighter is generated.
/// </summary>
public partial class AutoStaticLootTable : StaticLootTable
{
}
