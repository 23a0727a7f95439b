/*
 * Pairs an orb color and size with a quantity, which the three-argument constructor sets together
 * in one call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OrbCollection
{
    public OrbManager.OrbColor orbColor;
    public OrbManager.OrbSize orbSize;

    public OrbCollection()
    {
    }

    public OrbCollection(OrbManager.OrbColor _color, OrbManager.OrbSize _size, int _quantity)
    {
        orbColor = _color;
        orbSize = _size;
        quantity = _quantity;
    }
}
