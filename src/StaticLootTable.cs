/*
 * Gives every static entry its fixed baseChance, ignoring the meta level.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class StaticLootTable : GenericLootTable<StaticLootItem>
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override float CalculateFinalChance(StaticLootItem _item,float _variable = -1)
    {
        return _item.baseChance;
    }
}
