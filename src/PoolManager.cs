using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of registered prefabs: Get hands out an instance of the prefab that is not in
/// use (inactive) or makes a new one; hiding an instance gives it back to the pool.
/// </summary>
public class PoolManager : MonoBehaviour
{
    private static PoolManager instance;

    private readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Made on first use and kept across scenes.
    /// </summary>
    public static PoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("PoolManager").AddComponent<PoolManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void Register(GameObject _prefab)
    {
        if (!pools.ContainsKey(_prefab))
            pools.Add(_prefab, new List<GameObject>());
    }

    public static T Get<T>(GameObject _prefab, Vector3 _position) where T : Component
    {
        return Get<T>(_prefab, _position, Quaternion.identity);
    }

    public static T Get<T>(GameObject _prefab, Vector3 _position, Quaternion _rotation) where T : Component
    {
        Instance.Register(_prefab);
        List<GameObject> pool = Instance.pools[_prefab];
        pool.RemoveAll(x => x == null);

        GameObject pooled = pool.Find(x => !x.activeSelf);
        if (pooled == null)
        {
            pooled = Instantiate(_prefab, _position, _rotation);
            pool.Add(pooled);
        }
        else
        {
            pooled.transform.SetPositionAndRotation(_position, _rotation);
        }

        pooled.SetActive(true);
        return pooled.GetComponent<T>();
    }
}
