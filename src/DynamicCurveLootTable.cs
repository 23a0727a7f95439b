using System;
using UnityEngine;

public partial class DynamicCurveLootTable : GenericLootTable<DynamicCurveLootItem>
{
    /// <summary>
    /// The curve input is level/center - 1, clamped to the curve's key range (a center of 0 samples
    /// time 0); the result is capped to 0..maxChance.
    /// </summary>
    public override float CalculateFinalChance(DynamicCurveLootItem _item, float _variable)
    {
        float curveTime = 0.0f;

        if (_item.lvlForCurveCenter != 0)
            curveTime = Mathf.Clamp((_variable / _item.lvlForCurveCenter) - 1, _item.chanceCurve.curve.keys[0].time, _item.chanceCurve.curve.keys[_item.chanceCurve.curve.length - 1].time);

        return Mathf.Clamp(_item.chanceCurve.curve.Evaluate(curveTime), 0f, _item.maxChance);
    }
}
