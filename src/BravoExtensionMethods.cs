using UnityEngine;

/// <summary>
/// Transform helpers the game's rendering code shares.
/// </summary>
public static class BravoExtensionMethods
{
    /// <summary>Puts the object and all its children on the layer.</summary>
    public static void MoveToLayer(this Transform _root, int _layer)
    {
        _root.gameObject.layer = _layer;
        foreach (Transform child in _root)
            child.MoveToLayer(_layer);
    }
}
