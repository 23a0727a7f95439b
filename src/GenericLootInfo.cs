using System;
using UnityEngine;

/// <summary>
/// One entry of a loot table (GenericLootTable): its weight, its tags, and the path under which
/// its pops are counted.
/// </summary>
public abstract partial class GenericLootInfo : AbstractLootItem
{
    public string ID;
    public string lootInfoPath;
    public float baseChance;
    public string[] tags;
    [NonSerialized] public string Condition;

    /// <summary>
    /// An entry takes the rarity of the item prefab on its object; entries without one have none,
    /// and so match any rarity asked for.
    /// </summary>
    public override Rarity GetRarity()
    {
        GenericItemPrefab item = GetComponent<GenericItemPrefab>();
        return item != null ? item.GetRarity() : Rarity.NONE;
    }

    /// <summary>
    /// Any entry fits an empty tag; an entry carrying the tag fits it; with _tagOnly, no other does.
    /// </summary>
    public bool CompatibleWithTag(string _tag, bool _tagOnly)
    {
        if (string.IsNullOrEmpty(_tag))
            return true;

        if (tags != null && Array.IndexOf(tags, _tag) >= 0)
            return true;

        return !_tagOnly;
    }
}
