/*
 * An abstract base for item prefab assets: a resource path, plus a flag that keeps CSV definitions
 * from overwriting the asset's own.
 */
using UnityEngine;

public abstract class GenericItemPrefab : AbstractLootItem
{
    public string infoPrefabPath;

    public bool overrideCSV;

    public abstract void CopyInfo(GenericItemDefinition _info);

    public abstract GenericItemDefinition GetItemDefinition();

    public abstract override Rarity GetRarity();
}
