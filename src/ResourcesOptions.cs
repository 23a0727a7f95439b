using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// This class store information about a resource in a serializable way
/// </summary>
/// <typeparam name="T"></typeparam>
[System.Serializable]
public class ResourcesOptions<T> where T : struct, System.IConvertible
{
    public T type;
    public int initialCapacity;
    /// <summary>
    /// Used to price this resource in premium currency. See ResourcesHCStepEquation.GetValue.
    /// </summary>
    public ResourcesHCStepEquation hardCoinConversion;
    public AudioClip sound;
    public bool isConvertible;
    public string rewardPath;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ResourcesOptions()
    {
    }
}
