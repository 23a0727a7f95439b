/*
 * Consumable definition for XP items; its description embeds the raw value.
 */
using System;
using UnityEngine;

[Serializable]
public class ConsumableXP : ConsumableItemDefinition
{
    public ConsumableXP()
    {

    }

    public ConsumableXP(ConsumableItemDefinition _itemDefinition)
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
        // Unlike the XP booster, there is no percentage conversion, so a value of 200 is shown as
        // "200".
        result = string.Format("{0}", value);
        return result;
    }
}
