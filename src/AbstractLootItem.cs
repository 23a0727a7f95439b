using UnityEngine;

/// <summary>
/// Base type of loot components: each one tells the rarity of what it gives.
/// </summary>
public abstract class AbstractLootItem : MonoBehaviour
{
    public abstract Rarity GetRarity();
}
