using System;
using UnityEngine;

[Serializable]
public partial class ConsumableItemDefinition : GenericItemDefinition
{
    public ConsumableType type;

    public float value;

    public Color valueColor;

    public Rarity rarity;

    public int lootMetalevel;

    public int sellPrice;

    public ConsumableItemDefinition()
    {
    }

    public virtual string GetLocalizedDescription()
    {
        return null;
    }

    public virtual string GetFormattedValue()
    {
        return null;
    }

    /// <summary>
    /// Any type other than HEALING, XP or TRAINING counts as a booster.
    /// </summary>
    public bool IsBooster()
    {
        if (type == ConsumableType.HEALING)
        {
            return false;
        }
        if (type == ConsumableType.XP)
        {
            return false;
        }
        if (type == ConsumableType.TRAINING)
        {
            return false;
        }
        return true;
    }
}
