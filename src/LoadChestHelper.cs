using System;
using UnityEngine;

/// <summary>
/// Places the reward chest of a window: Initialize makes the chest from its prefab under the given
/// parent (this object when none) and hands it to the callback; Close removes it.
/// </summary>
public class LoadChestHelper : MonoBehaviour
{
    public ChestController chestPrefab;

    private ChestController chestInstance;

    public void Initialize(Action<ChestController> _onChestLoaded, Transform _parent)
    {
        Close();
        if (chestPrefab != null)
            chestInstance = Instantiate(chestPrefab, _parent != null ? _parent : transform);
        if (_onChestLoaded != null)
            _onChestLoaded(chestInstance);
    }

    public void Close()
    {
        if (chestInstance != null)
            Destroy(chestInstance.gameObject);
        chestInstance = null;
    }
}
