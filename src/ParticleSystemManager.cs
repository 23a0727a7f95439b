/*
 * Every Emit, Play and CacheParticleSystem overload ends in the GameObject form of
 * CacheParticleSystem, and the four-argument Play caches the prefab on first use, then moves,
 * activates and restarts that one copy. Because each prefab has a single copy, playing it again
 * before the first effect ends moves and restarts the same instance instead of adding a second.
 * The manager itself is made lazily by Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one pooled copy of each particle prefab and plays it where it is asked for, so effects
/// are not instantiated on every hit. A copy cached with _keepAcrossScenes survives scene loads.
/// </summary>
public class ParticleSystemManager : MonoBehaviour
{
    private static ParticleSystemManager instance;

    /// <summary>
    /// One copy per prefab; a copy Unity destroyed compares equal to null, which
    /// CacheParticleSystem treats as missing and replaces.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> cachedParticles = new Dictionary<GameObject, GameObject>();

    // Effects named by index (a trap's particleOnEnable), set in the inspector.
    [SerializeField]
    private GameObject[] particlesByIndex = new GameObject[0];

    public static ParticleSystemManager Instance
    {
        get
        {
            // DontDestroyOnLoad keeps the manager, and the copies parented to it, alive through
            // scene loads.
            if (instance == null)
            {
                instance = new GameObject("ParticleSystemManager").AddComponent<ParticleSystemManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void CacheParticleSystem(GameObject _particlesPrefab, bool _keepAcrossScenes = true)
    {
        GameObject cached;
        // Returns early for a null prefab or a live copy, so _keepAcrossScenes only counts when a
        // copy is made: a later call with another value keeps the first parenting.
        if (_particlesPrefab == null || (cachedParticles.TryGetValue(_particlesPrefab, out cached) && cached != null))
            return;

        cached = Instantiate(_particlesPrefab);
        cached.SetActive(false);
        // An unparented copy stays in the current scene and is destroyed with it; the next use
        // then makes a fresh one.
        if (_keepAcrossScenes)
            cached.transform.SetParent(transform, false);
        cachedParticles[_particlesPrefab] = cached;
    }

    public void CacheParticleSystem(ParticleSystem _particles, bool _keepAcrossScenes = true)
    {
        if (_particles != null)
            CacheParticleSystem(_particles.gameObject, _keepAcrossScenes);
    }

    public void CacheParticleSystem(ParticleSystem[] _particles, bool _keepAcrossScenes = true)
    {
        // A null array throws here; null entries are skipped by the single-item overload.
        foreach (ParticleSystem particles in _particles)
            CacheParticleSystem(particles, _keepAcrossScenes);
    }

    public void Emit(int _particlesIndex, Vector3 _position, bool _keepAcrossScenes = true)
    {
        // Negative or too-large indices do nothing: with three entries, index 3 is ignored.
        if (_particlesIndex >= 0 && _particlesIndex < particlesByIndex.Length)
            Play(particlesByIndex[_particlesIndex], _position, _keepAcrossScenes);
    }

    public void Emit(GameObject _particlesPrefab, Vector3 _position, bool _keepAcrossScenes = true)
    {
        Play(_particlesPrefab, _position, _keepAcrossScenes);
    }

    public void Emit(GameObject _particlesPrefab, Vector3 _position, Vector3 _direction, bool _keepAcrossScenes = true)
    {
        Play(_particlesPrefab, _position, _direction, _keepAcrossScenes);
    }

    public void Play(GameObject _particlesPrefab, Vector3 _position, bool _keepAcrossScenes = true)
    {
        // A zero direction tells the full Play to leave the copy's rotation as it is.
        Play(_particlesPrefab, _position, Vector3.zero, _keepAcrossScenes);
    }

    public void Play(ParticleSystem _particles, Vector3 _position, bool _keepAcrossScenes = true)
    {
        if (_particles != null)
            Play(_particles.gameObject, _position, _keepAcrossScenes);
    }

    public void Play(ParticleSystem[] _particles, Vector3 _position, bool _keepAcrossScenes = true)
    {
        foreach (ParticleSystem particles in _particles)
            Play(particles, _position, _keepAcrossScenes);
    }

    /// <summary>
    /// Restarts the pooled copy at _position, facing _direction when one is given.
    /// </summary>
    public void Play(GameObject _particlesPrefab, Vector3 _position, Vector3 _direction, bool _keepAcrossScenes = true)
    {
        if (_particlesPrefab == null)
            return;

        // After this a live entry exists for the non-null prefab, so the lookup below always finds
        // it.
        CacheParticleSystem(_particlesPrefab, _keepAcrossScenes);
        GameObject particles = cachedParticles[_particlesPrefab];
        particles.transform.position = _position;
        // LookRotation needs a non-zero vector; a rotation set here stays on the copy for later
        // calls that pass zero.
        if (_direction != Vector3.zero)
            particles.transform.rotation = Quaternion.LookRotation(_direction);
        particles.SetActive(true);

        // Stopping before playing restarts emission of a system still running from an earlier
        // call; true includes each system's children.
        foreach (ParticleSystem system in particles.GetComponentsInChildren<ParticleSystem>())
        {
            system.Stop(true);
            system.Play(true);
        }
    }
}
