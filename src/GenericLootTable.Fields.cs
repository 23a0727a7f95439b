using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public abstract partial class GenericLootTable<T>
{
    public List<T> itemList = new List<T>();
    public string itemsTag;
    public bool tagOnly;
    public bool useLiveEventTag;

    /// <summary>
    /// The weight of an entry; by default its base chance, whatever the level.
    /// </summary>
    public virtual float CalculateFinalChance(T _item, float _variable = -1)
    {
        return _item.baseChance;
    }
}
