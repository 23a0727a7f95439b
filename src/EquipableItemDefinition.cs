/*
 * Static definition of an equipable item, covering rarity, skin, type, allowed users, stat and
 * damage modifiers, prices and level limits. GetMainStat picks the stat that stands for the item.
 * Shields use DEFENSE, other weapons use DAMAGE, and util or helmet items use the stat with the
 * highest base value. GetWeaponQuality evaluates that main stat at a given level. GetRelativeLevel
 * reduces lootMetalevel to its position within a group of ten.
 */
using System;
using System.Collections.Generic;
using Skin = GFFEquipableItemManager.Skin;
[Serializable]
public class EquipableItemDefinition : GenericItemDefinition
{
    public Rarity rarity;

    public Skin skin;

    public EquipableType type;

    public EquipableSubType subType;

    public FighterTypes canBeUsedBy;

    public List<FighterStatModifierSO.SerializableFighterStatModifier> stats;

    public List<DamageCondition.DamageConditionSerializable> damageModifiers;

    public int sellPrice;

    public int metalevel;

    public int lootMetalevel;

    public int minimumRankForEquip;

    public int maxForgeLevel;

    public bool isForgeWildCard;

    public int minExpToWildCard;
    public int percentageForWildCard;

    public FighterStatModifierSO.SerializableFighterStatModifier GetMainStat()
    {
        FighterStatModifierSO.SerializableFighterStatModifier result = null;
        bool isWeapon = GFFEquipableItemManager.IsWeapon(type);
        bool isUtilOrHelmet = GFFEquipableItemManager.IsUtilOrHelmet(type);
        // A type that is neither a weapon nor a util or helmet gets no main stat, so the result is
        // null.
        if (isWeapon)
        {
            if (type == EquipableType.SHIELD)
            {
                result = GetStat(StatType.DEFENSE);
            }
            else
            {
                result = GetStat(StatType.DAMAGE);
            }
        }
        else if (isUtilOrHelmet)
        {
            foreach (FighterStatModifierSO.SerializableFighterStatModifier current in stats)
            {
                // The strict comparison keeps the first of several stats with equal base values.
                if (result == null || result.baseValue < current.baseValue)
                {
                    result = current;
                }
            }
        }
        return result;
    }

    public bool HasMoreThanOneStat()
    {
        int statCount = 0;
        foreach (FighterStatModifierSO.SerializableFighterStatModifier current in stats)
        {
            // Only stats that differ from their default are counted, and the loop stops once two
            // are found.
            if (current.IsDifferentFromDefault())
            {
                statCount++;
            }
            if (statCount > 1)
            {
                break;
            }
        }
        return statCount > 1;
    }

    private FighterStatModifierSO.SerializableFighterStatModifier GetStat(StatType _type)
    {
        FighterStatModifierSO.SerializableFighterStatModifier result = null;
        foreach (FighterStatModifierSO.SerializableFighterStatModifier current in stats)
        {
            // Returns the first stat of the requested type, or null if there is none.
            if (current.GetStatType() == _type)
            {
                result = current;
                break;
            }
        }
        return result;
    }

    public string GetLocalizedName()
    {
        return RebornLocalization.Get(itemKey);
    }

    public int GetWeaponQuality(int _level)
    {
        FighterStatModifierSO.SerializableFighterStatModifier mainStat = GetMainStat();
        // With no main stat the quality is 0; otherwise the stat value is truncated to an int.
        if (mainStat == null)
        {
            return 0;
        }
        return (int)mainStat.GetValue(_level);
    }

    public int GetRelativeLevel()
    {
        // Example: lootMetalevel 23 gives 3, and 30 gives 10, so multiples of ten map to 10
        // instead of 0.
        int tens = lootMetalevel / 10;
        int remainder = lootMetalevel - tens * 10;
        if (remainder == 0)
        {
            return 10;
        }
        return remainder;
    }
}
