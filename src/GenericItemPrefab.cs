using UnityEngine;

/// <summary>
/// Shared base for equipable and consumable item prefab assets.
/// </summary>
public abstract class GenericItemPrefab : AbstractLootItem
{
}
