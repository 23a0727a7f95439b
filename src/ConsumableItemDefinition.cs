/*
 * Base definition for consumable items, holding type, value, colour, rarity, loot level and sell
 * price, with virtual formatting methods that subclasses override.
 */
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

    /// <summary>
    /// Copy constructor that subclasses use to convert a base definition; it copies field by field,
    /// so model is shared by reference and any new field must be added here.
    /// </summary>
    public ConsumableItemDefinition(ConsumableItemDefinition _from)
    {
        model = _from.model;
        is2D = _from.is2D;
        itemName = _from.itemName;
        itemDescriptionKey = _from.itemDescriptionKey;
        itemKey = _from.itemKey;
        slotType = _from.slotType;
        type = _from.type;
        value = _from.value;
        valueColor = _from.valueColor;
        rarity = _from.rarity;
        lootMetalevel = _from.lootMetalevel;
        sellPrice = _from.sellPrice;
    }

    /// <summary>
    /// The base versions return null; callers only get text from an overriding subclass.
    /// </summary>
    public virtual string GetLocalizedDescription()
    {
        return null;
    }

    public virtual string GetFormattedValue()
    {
        return null;
    }

    /// <summary>
    /// Any type other than HEALING, XP and TRAINING counts as a booster.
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
