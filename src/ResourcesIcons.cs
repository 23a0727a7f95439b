using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Generic class to relate a sprite with a <see cref="GFFResourcesType"/> enum
/// </summary>
/// <typeparam name="T"></typeparam>
[System.Serializable]
public class ResourcesIcons<T> where T : struct, System.IConvertible
{
    public T type;
    public Sprite sprite;
    public Color color;
    public string pathToIconPackTexture;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ResourcesIcons()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Texture2D LoadResourcePackTexture()
    {
        // Null means either no path is set or nothing was found under a Resources folder at that
        // path.
        if (string.IsNullOrEmpty(pathToIconPackTexture)) return null;

        var tex = Resources.Load<Texture2D>(pathToIconPackTexture);

        if (tex == null) return null;

        return tex;
    }
}
