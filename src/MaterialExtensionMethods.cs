using UnityEngine;

public static class MaterialExtensionMethods
{
    /// <summary>
    /// Sets the alpha of the material's main colour, keeping its RGB.
    /// </summary>
    public static void SetAlpha(this Material _material, float _alpha)
    {
        Color color = _material.color;
        color.a = _alpha;
        _material.color = color;
    }
}
