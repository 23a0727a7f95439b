/*
 * Constructor that fills a RandomItemOptions' rarity, items tag and tagOnly flag in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RandomItemOptions
{
    public RandomItemOptions(Rarity _rarity, string _itemsTag, bool _tagOnly)
    {
        rarity = _rarity;
        itemsTag = _itemsTag;
        tagOnly = _tagOnly;
    }
}
