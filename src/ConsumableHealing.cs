/*
 * Consumable definition for healing items whose description embeds the value, shown as a rounded
 * percentage.
 */
using System;
using UnityEngine;

[Serializable]
public class ConsumableHealing : ConsumableItemDefinition
{
    public ConsumableHealing()
    {

    }

    public ConsumableHealing(ConsumableItemDefinition _itemDefinition)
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
        // The value is a fraction: 0.3 becomes 30 after multiplying by 100 and rounding, giving
        // "30%".
        result = string.Format("{0}%", Mathf.RoundToInt(value * 100f));
        return result;
    }
}
