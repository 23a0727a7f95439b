/*
 * A serializable stack of orbs that holds a count and a lookup key built from colour and size.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public partial class OrbCollection
{
    public int quantity;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetKey()
    {
        return OrbManager.GetKey(orbColor, orbSize);
    }
}
