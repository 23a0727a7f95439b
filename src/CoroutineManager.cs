/*
 * Lazily provides one CoroutineManager, returning the cached one, else one found in the scene,
 * else a new object created to host it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager instance;

    public static CoroutineManager Instance {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            if (CoroutineManager.instance != null)
            {
                return CoroutineManager.instance;
            }
            CoroutineManager.instance = UnityEngine.Object.FindObjectOfType<CoroutineManager>();
            if (CoroutineManager.instance == null)
            {
                var go = new GameObject("Coroutine Manager");
                CoroutineManager.instance = go.AddComponent<CoroutineManager>();
            }
            return CoroutineManager.instance;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDestroy()
    {
        // Clearing the cache makes the next Instance call search again or create a fresh manager
        // instead of returning the destroyed one.
        CoroutineManager.instance = null;
    }
}
