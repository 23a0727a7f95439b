/*
 * Holds the audio clips and particle prefabs a fighter uses for taunts, attacks, hits on metal or
 * flesh, damage, falls, jumps, dodges, healing and death, plus an optional particle, sound and
 * delay for entering the arena. The getters return only what they are given: the single-object
 * overloads pass their argument straight back, and the array overload picks one clip from the
 * array at random.
 */
using UnityEngine;

public class FXHitContainerBase : MonoBehaviour
{
    /// <summary>
    /// Each clip array starts empty rather than null, so its Length is 0 until clips are assigned.
    /// </summary>
    public AudioClip[] taunt = new AudioClip[0];
    public AudioClip[] shout = new AudioClip[0];
    public AudioClip[] skillScream = new AudioClip[0];
    public AudioClip[] soundFxAttackStart = new AudioClip[0];
    public AudioClip[] soundHeavyHitFloor = new AudioClip[0];
    public AudioClip[] soundFxDeath = new AudioClip[0];
    public AudioClip[] soundFxGrunt = new AudioClip[0];
    public AudioClip[] soundFxMetal = new AudioClip[0];
    public AudioClip[] soundFxFlesh = new AudioClip[0];
    public AudioClip[] soundFxDamage = new AudioClip[0];
    public AudioClip[] soundFxPushedLoop = new AudioClip[0];
    public AudioClip[] soundFxFall = new AudioClip[0];
    public AudioClip[] soundFxJump = new AudioClip[0];
    public GameObject particleFallOrJump;
    public GameObject particlesDodge;
    public GameObject particleHeavyHitFloor;
    public GameObject particleDead;
    public GameObject particleHitMetal;
    public GameObject particleHitFlesh;
    public GameObject particleDoSkill;
    public GameObject particlePushDust;
    public GameObject particleHealing;
    public GameObject optionalEnterArenaParticles;
    public AudioClip optionalEnterArenaSound;
    public float enterArenaParticlesDelay;

    /// <summary>
    /// Function to fetch particles
    /// </summary>
    /// <param name="_objectHit"></param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public GameObject GetParticles(GameObject _objectHit)
    {
        
        // Returns the argument unchanged with no lookup, so a null argument comes back as null.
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
        // Passes the clip straight back, so a null clip is returned as null.
        return _clipToReturn;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public AudioClip GetSoundClip(AudioClip[] _clipToReturn)
    {
        // Random.Range with integer arguments never returns the upper bound, so three clips give
        // index 0, 1 or 2. An empty array, which is every field's default here, makes Range return
        // 0, and indexing element 0 of that array throws.
        return _clipToReturn[Random.Range(0, _clipToReturn.Length)];
    }
}
