/*
 * Base component for an item object; on Start it initializes either from its assigned prefab's
 * path or, when no prefab is set, from existing item data.
 */
using UnityEngine;

public abstract partial class CodeItem<T, E> : MonoBehaviour where T : GenericItemData, new() where E : GenericItemPrefab

{
    #region CodeItem Logic
    protected virtual void Start()
    {
        // The prefab takes precedence when both are set.
        if (itemPrefab != null)
        {
            Initialize(GetItemSO().infoPrefabPath);
        }
        else if (itemData != null)
        {
            Initialize(itemData);
        }
    }
    #endregion

    #region Accessors 
    public GenericItemData GetItemData()
    {
        return itemData;
    }

    public GenericItemPrefab GetItemSO()
    {
        return itemPrefab;
    }
    #endregion
}
