using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Generic class to relate a resource by the <see cref="GFFResourcesType"/>'s and the quantity of that resource.
/// Can be serialized by the editor.
/// </summary>
/// <typeparam name="T"></typeparam>
[System.Serializable]
public class ResourcesCollection<T> where T : struct, System.IConvertible
{
    public T type;
    public int quantity;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ResourcesCollection()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ResourcesCollection(T _type, int _quantity)
    {
        type = _type;
        quantity = _quantity;
    }

    /// <summary>
    /// Method to convert a ResourcesCollection array to a Dictionary, because it's more comfortable to work with Dictionaries when using Linq
    /// And the ResourcesCollection is intended to pass data from the editor
    /// </summary>
    /// <param name="_resources"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Dictionary<string, int> ToDictionary(ResourcesCollection<T>[] _resources)
    {
        Dictionary<string, int> resources = new Dictionary<string, int>();

        foreach (var resourceCollection in _resources)
        {
            // Dictionary.Add throws when two entries share a type, so every type may appear only
            // once. The keys are the enum names.
            resources.Add(resourceCollection.type.ToString(), resourceCollection.quantity);
        }

        return resources;
    }

    /// <summary>
    /// Quick method to check if all the values in a ResourcesCollection array are equal or greater than 0
    /// </summary>
    /// <param name="_resources"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool AllPositives(ResourcesCollection<T>[] _resources)
    {
        // Zero counts as positive here, and an empty array returns true.
        foreach (var resource in _resources)
        {
            if (resource.quantity < 0) return false;
        }
        return true;
    }

    /// <summary>
    /// Overload for just 1 element
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool AllPositives(ResourcesCollection<T> _resources)
    {
        return _resources.quantity >= 0;
    }

    /// <summary>
    /// Method to set all the positive quantities to 0, keeping the negatives
    /// </summary>
    /// <param name="_resources"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CleanPositives(ResourcesCollection<T>[] _resources)
    {
        foreach (var resource in _resources)
        {
            // This works in place only because ResourcesCollection is a class. The caller's array
            // elements are changed.
            if (resource.quantity > 0) resource.quantity = 0;
        }
    }

    /// <summary>
    /// Overload for just 1 element
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CleanPositives(ResourcesCollection<T> _resource)
    {
        if (_resource.quantity > 0) _resource.quantity = 0;
    }
}
