/*
 * Tracks timed boosters that are stored as entries in the game data. Each entry holds a prefab
 * path, a type and an end date. Activation stamps the end date from the server time plus the
 * consumable's duration in hours, stores the entry and raises OnBoosterActive. Queries work out
 * the remaining time against the same server clock, so an entry counts as active only while its
 * end date is still ahead. GetActiveBoosters also removes expired entries from the store.
 * Type-based lookups always act on the first stored entry of that type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boosters are pretty straight forward and easy to understand and I'll keep them all managed from here
/// </summary>
public partial class BoosterManager : MonoBehaviour
{
    public static event Action<BoosterType> OnBoosterActive;

    #region ManagerStuff
    /// <summary>
    /// Found lazily with FindObjectOfType on first access and cached; returns null when no
    /// BoosterManager exists in the scene.
    /// </summary>
    static public BoosterManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<BoosterManager>();
            }
            return instance;
        }
    }
    #endregion ManagerStuff

    #region UNITY_METHODS
    public void Init()
    {
    }

    void OnDestroy()
    {
        // Clears the cache so the next Instance access searches the scene again instead of
        // returning a destroyed object.
        instance = null;
    }

    protected void OnEnable()
    {
        BindEvents();
    }

    protected void OnDisable()
    {
        UnBindEvents();
    }

    protected void BindEvents()
    {
    }

    protected void UnBindEvents()
    {
    }
    #endregion

    #region functions
    /// <summary>
    /// True only if an entry of this type exists and GetPendingTime(type) is positive. That time is
    /// measured on the first stored entry whose prefab matches the type, not necessarily on the
    /// entry that matched here.
    /// </summary>
    public bool CheckIfBoostersAreActive(BoosterType boosterType)
    {
        bool booster_is_active = false;
        List<ActiveBoosterData> active_boosters = GameFSM.gameData.GetActiveBoosters();
        if (active_boosters != null && active_boosters.Count >= 0)
        {
            foreach (var activeBooster in active_boosters)
            {
                if (activeBooster.type == boosterType && GetPendingTime(activeBooster.type) > 0)
                {
                    booster_is_active = true;
                    break;
                }
            }
        }

        return booster_is_active;
    }

    /// <summary>
    /// Looks up the stored entry that is == to the argument. It returns false if no stored entry
    /// matches, even when the argument itself has time left.
    /// </summary>
    public bool CheckIfBoosterIsActive(ActiveBoosterData _activeBooster)
    {
        bool booster_is_active = false;
        List<ActiveBoosterData> active_boosters = GameFSM.gameData.GetActiveBoosters();
        if (active_boosters != null && active_boosters.Count >= 0)
        {
            foreach (var activeBooster in active_boosters)
            {
                if (activeBooster == _activeBooster)
                {
                    float time = GetPendingTime(activeBooster);
                    booster_is_active = (time > 0) ? true : false;
                    break;
                }
            }
        }

        return booster_is_active;
    }

    /// <summary>
    /// The duration is read as hours, so a duration of 1.5 gives an end date 90 minutes after the
    /// current server time.
    /// </summary>
    public void ActivateBooster(ConsumableBoosterPrefab consumableBooster)
    {
        ActiveBoosterData activeBooster = new ActiveBoosterData();
        activeBooster.id = consumableBooster.infoPrefabPath;

        DateTime now = TimeManager.Instance.GetServerTime();
        DateTime dieDate = now.AddHours(consumableBooster.consumableDef.duration);
        activeBooster.endDate = dieDate;
        activeBooster.type = consumableBooster.consumableDef.boosterType;
        // The entry is stored before the event fires, so listeners that query the store already
        // see the new booster.
        GameFSM.gameData.AddActiveBooster(activeBooster);
        if (OnBoosterActive != null)
        {
            OnBoosterActive(consumableBooster.consumableDef.boosterType);
        }
    }

    /// <summary>
    /// Removes only the first stored entry whose id equals the prefab path. Later duplicates stay
    /// in the store.
    /// </summary>
    public void DisableBooster(ConsumableBoosterPrefab booster)
    {
        List<ActiveBoosterData> activeBoosters = GameFSM.gameData.GetActiveBoosters();
        ActiveBoosterData boosterToDelete = null;
        if (activeBoosters != null && activeBoosters.Count >= 0)
        {
            foreach (var activeBooster in activeBoosters)
            {
                if (activeBooster.id == booster.infoPrefabPath)
                {
                    boosterToDelete = activeBooster;
                    break;
                }
            }

            // The removal happens after the loop because changing a List<T> while foreach walks it
            // throws InvalidOperationException.
            if (boosterToDelete != null)
            {
                GameFSM.gameData.RemoveActiveBooster(boosterToDelete);
            }
        }
    }

    /// <summary>
    /// Returns the prefabs of the entries that have not expired, and deletes the expired entries
    /// from the store as a side effect. An unexpired entry whose prefab cannot be resolved stays in
    /// the store but is left out of the result.
    /// </summary>
    public List<ConsumableBoosterPrefab> GetActiveBoosters()
    {
        List<ConsumableBoosterPrefab> list = new List<ConsumableBoosterPrefab>();
        List<ActiveBoosterData> active_boosters = GameFSM.gameData.GetActiveBoosters();
        List<ActiveBoosterData> wrong_boosters = new List<ActiveBoosterData>();
        if (active_boosters != null && active_boosters.Count >= 0)
        {
            foreach (var activeBooster in active_boosters)
            {
                bool isActive = CheckIfBoosterIsActive(activeBooster);
                if (isActive)
                {
                    ConsumableBoosterPrefab booster = GetBoosterPrefab(activeBooster.id);
                    if (booster != null)
                    {
                        list.Add(booster);
                    }
                }
                else
                {
                    wrong_boosters.Add(activeBooster);
                }
            }
        }

        // Expired entries are removed only after enumeration, for the same reason as in
        // DisableBooster.
        for (int i = 0; i < wrong_boosters.Count; i++)
        {
            GameFSM.gameData.RemoveActiveBooster(wrong_boosters[i]);
        }

        return list;
    }

    /// <summary>
    /// Returns seconds left, which is negative once the booster has expired and 0 when there is no
    /// matching entry or prefab. For example, an end date of 10:30 with a server time of 10:00
    /// gives 1800.
    /// </summary>
    public float GetPendingTime(BoosterType type)
    {
        float timeLeft = 0;
        ConsumableBoosterPrefab booster = GetActiveBooster(type);

        List<ActiveBoosterData> active_boosters = GameFSM.gameData.GetActiveBoosters();

        if (active_boosters != null && active_boosters.Count >= 0 && booster != null)
        {
            foreach (var activeBooster in active_boosters)
            {
                if (activeBooster.id == booster.infoPrefabPath)
                {
                    TimeSpan difference = activeBooster.endDate.Subtract(TimeManager.Instance.GetServerTime());
                    timeLeft = (float)difference.TotalSeconds;
                    break;
                }
            }
        }
        return timeLeft;
    }

    /// <summary>
    /// Does no store lookup and works directly from the entry's end date.
    /// </summary>
    public float GetPendingTime(ActiveBoosterData _activeBooster)
    {
        float timeLeft = 0;
        DateTime now = TimeManager.Instance.GetServerTime();
        TimeSpan difference = _activeBooster.endDate.Subtract(now);
        timeLeft = (float)difference.TotalSeconds;
        return timeLeft;
    }

    /// <summary>
    /// Resolves the prefab for the first stored entry of this type. The result is null when no
    /// entry matches or the path has no prefab, and expired entries are not skipped.
    /// </summary>
    public ConsumableBoosterPrefab GetActiveBooster(BoosterType type)
    {
        ConsumableBoosterPrefab booster = null;
        List<ActiveBoosterData> active_boosters = GameFSM.gameData.GetActiveBoosters();
        if (active_boosters != null && active_boosters.Count >= 0)
        {
            foreach (var activeBooster in active_boosters)
            {
                if (activeBooster.type == type)
                {
                    booster = GetBoosterPrefab(activeBooster.id);
                    break;
                }
            }
        }
        return booster;
    }

    /// <summary>
    /// True only when the prefab resolves and the first entry of this type still has time left.
    /// </summary>
    public bool CheckIfBoosterTypeIsActive(BoosterType type)
    {
        bool has_active_booster = false;
        ConsumableBoosterPrefab booster = GetActiveBooster(type);
        if (booster != null && GetPendingTime(type) > 0)
        {
            has_active_booster = true;
        }
        else
        {
            has_active_booster = false;
        }

        return has_active_booster;
    }

    #endregion functions

    #region getters_and_setters
    protected ConsumableBoosterPrefab GetBoosterPrefab(string boosterPath)
    {
        ConsumableBoosterPrefab booster = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(boosterPath);
        return booster;
    }
    #endregion getters_and_setters
}
