/*
 * Consumable definition for training items; its description embeds the value with a leading plus
 * sign.
 */
using System;
using UnityEngine;

[Serializable]
public class ConsumableTraining : ConsumableItemDefinition
{
    public ConsumableTraining()
    {

    }

    public ConsumableTraining(ConsumableItemDefinition _itemDefinition)
        : base(_itemDefinition)
    {
    }

    public override string GetLocalizedDescription()
    {
        string formattedValue = GetFormattedValue();
        string result = RebornLocalization.Get(itemDescriptionKey, new string[] { formattedValue });
        return result;
    }

    public override string GetFormattedValue()
    {
        string result = null;
        // A value of 5 gives "+5", and a fractional value such as 2.5 gives "+2.5".
        result = string.Format("+{0}", value);
        return result;
    }
}
