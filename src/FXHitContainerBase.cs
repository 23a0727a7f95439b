using UnityEngine;

public class FXHitContainerBase : MonoBehaviour
{
    /// <summary>
    /// Function to fetch particles
    /// </summary>
    /// <param name="_objectHit"></param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public GameObject GetParticles(GameObject _objectHit)
    {
        
        // Returns the given object unchanged.
        return _objectHit;
    }
    
    /// <summary>
    /// Function to fetch sound
    /// </summary>
    /// <param name="_clipToReturn"></param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public AudioClip GetSoundClip(AudioClip _clipToReturn)
    {
        return _clipToReturn;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public AudioClip GetSoundClip(AudioClip[] _clipToReturn)
    {
        // The integer max is exclusive, so any index from 0 to Length-1 can be picked; an empty
        // array throws.
        return _clipToReturn[Random.Range(0, _clipToReturn.Length)];
    }
}
