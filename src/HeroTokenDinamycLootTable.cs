/*
 * Gives hero token entries a chance read from each item's curve at a point set by the meta level,
 * and zero once the token can no longer be received.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class HeroTokenDinamycLootTable : GenericLootTable<HeroTokenLootItem>
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override HeroTokenLootItem RandomItem(RandomItemOptions _options, float _var, Predicate<GenericLootInfo> _filter = null,bool _reduceChance = true)
    {
        return base.RandomItem(_options,_var,_filter,_reduceChance);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float EvaluateChance(HeroTokenLootItem _item, float _variable)
    {
        float finalChance;

        if(_item.CanReceibe())
        {
            float curveTime = 0.0f;

            // A zero center would divide by zero, so the curve is read at time 0. Otherwise center
            // 10 and level 15 give (15/10)-1 = 0.5, clamped to the curve's first and last key
            // times.
            if(_item.lvlForCurveCenter == 0)
                curveTime = 0.0f;
            else
                curveTime = Mathf.Clamp((_variable / _item.lvlForCurveCenter) -1, _item.chanceCurve.curve.keys[0].time, _item.chanceCurve.curve.keys[_item.chanceCurve.curve.length - 1].time);

            finalChance = Mathf.Clamp(_item.chanceCurve.curve.Evaluate(curveTime), 0f, _item.maxChance);
        }
        else
        {
            finalChance = 0f;
        }

        return finalChance;        
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override float CalculateFinalChance(HeroTokenLootItem _item,float _variable)
    {
        float chance = EvaluateChance(_item,_variable);

        return chance;
    }
}
