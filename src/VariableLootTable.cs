/*
 * Reads each entry's chance straight from its chances array, indexed by the meta level.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class VariableLootTable : GenericLootTable<VariableLootItem>
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override VariableLootItem RandomItem(RandomItemOptions _options, float _var, Predicate<GenericLootInfo> _filter = null,bool _reduceChance = true)
    {
        return base.RandomItem(_options,_var,_filter,_reduceChance);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override float CalculateFinalChance(VariableLootItem _item, float _variable)
    {
        int curveKeyIdx = 0;
        // Entries that are not zero-based treat level 1 as the first slot, so level 3 reads index
        // 2; fractions truncate, and the index is clamped to the array.
        if(!_item.zeroBased)
        {
            _variable--;
        }

        curveKeyIdx = Mathf.Clamp((int)_variable,0,_item.chances.Length - 1);

        return _item.chances[curveKeyIdx];
    }
}
