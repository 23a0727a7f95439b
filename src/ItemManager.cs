/*
 * A generic base for item managers. It loads prefab assets from Resources and merges definitions
 * loaded from CSVs into them. It then builds scene objects for item data, either synchronously or
 * as a coroutine, and attaches and initializes the item component on the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract partial class ItemManager<T, E, F, G> : MonoBehaviour where T : CodeItem<E, F> where E : GenericItemData, new() where F : GenericItemPrefab where G : GenericItemDefinition
{
    #region Initialize
    private void Start()
    { }
    #endregion

    #region ItemLoader
    public virtual F GetItemPrefabObjectData(string _itemPath)
    {
        F ret = Resources.Load<F>(_itemPath);

        if (ret == null)
        {
            return null;
        }

        // When the asset sets overrideCSV, its own serialized definition wins; otherwise a
        // definition stored under the same path replaces it.
        if (!ret.overrideCSV)
        {
            if (itemDefinitions != null && itemDefinitions.ContainsKey(_itemPath))
            {
                ret.CopyInfo(itemDefinitions[_itemPath]);
            }
        }

        return ret;
    }

    public F GetItemPrefabObjectData(F _itemPrefab)
    {
        if (!_itemPrefab.overrideCSV)
        {
            if (itemDefinitions != null && itemDefinitions.ContainsKey(_itemPrefab.infoPrefabPath))
            {
                _itemPrefab.CopyInfo(itemDefinitions[_itemPrefab.infoPrefabPath]);
            }
        }

        return _itemPrefab;
    }
    #endregion

    #region ItemInstanciation
    public virtual T AttachItem(GameObject _obj, E _itemData)
    {
        if (_obj == null)
            return null;

        T item = _obj.AddComponent<T>();

        item.Initialize(_itemData);

        return item;
    }

    public virtual T CreateItem(E _itemData, string _model = "")
    {
        F itemSO = GetItemPrefabObjectData(_itemData.objPath);

        // A non-empty _model overrides the definition's model path.
        string path = (string.IsNullOrEmpty(_model) == false) ? _model : (itemSO.GetItemDefinition().model.path);

        GameObject newObj = Instantiate(Resources.Load<GameObject>(path));

        T item = AttachItem(newObj, _itemData);

        return item;
    }

    public virtual IEnumerator CreateItemAsync(E _itemData, Action<T> _callback, string _model)
    {
        F itemSO = GetItemPrefabObjectData(_itemData.objPath);

        if (itemSO == null)
        {
            // The failure is reported through the callback, because a coroutine cannot return a
            // value.
            _callback(null);
            yield break;
        }

        T item = null;

        GenericItemDefinition itemDef = itemSO.GetItemDefinition();

        string path = itemDef.model.path;


        if (string.IsNullOrEmpty(_model) == false)
        {
            path = _model;
        }

        // A 2D item loads a texture and gets a new GameObject whose SpriteRenderer uses a sprite
        // covering the whole texture, pivoted at its center.
        if (itemDef.is2D)
        {
            ResourceRequest req = Resources.LoadAsync(path);

            yield return req;

            // A missing asset, or one that is not a Texture2D, leaves item null.
            Texture2D tex = req.asset as Texture2D;

            if (tex != null)
            {
                GameObject go = new GameObject();
                go.name = req.asset.name;

                go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.one * 0.5f);

                item = AttachItem(go, _itemData);
            }
        }
        else
        {
            ResourceRequest asyncLoad = Resources.LoadAsync(path);

            yield return asyncLoad;

            // When nothing loads at the path, item stays null and the callback is still called.
            if (asyncLoad.asset != null)
            {
                GameObject newObj = Instantiate(asyncLoad.asset) as GameObject;

                item = AttachItem(newObj, _itemData);
            }
        }

        // Every path that runs to completion calls _callback exactly once, passing null on any
        // failure.
        _callback(item);
    }
    #endregion
}
