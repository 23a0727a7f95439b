/*
 * Developer row for one resource type. Update shows its amount, and AddResource adds the typed
 * input. When needWarehouse is set, the added amount is capped by GetMaxCapacity, which totals
 * warehouse capacity over the saved buildings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DeveloperResourcesAddButtons : MonoBehaviour
{
    public void Update()
    {
        if (GFFResourcesManager.Instance != null)
        {
            if (valueToAddInput.isFocused) return;
            resourceQuantity.text = GFFResourcesManager.Instance.GetResource(type).ToString();
        }
    }

    public void AddResource()
    {
        int capacity = 0;
        // Empty input adds nothing. Other non-numeric text makes int.Parse throw.
        if (string.IsNullOrEmpty(valueToAddInput.text))
        {
            return;
        }
        int reqAmount = int.Parse(valueToAddInput.text);
        int tryAmount = reqAmount;
        if (needWarehouse)
        {
            capacity = GetMaxCapacity();
            int actual = GFFResourcesManager.Instance.GetResource(type);
            // Clamp so the total stops at capacity. For example, actual 80, a request of 50 and
            // capacity 100 give tryAmount 20.
            if (actual + tryAmount > capacity)
            {
                tryAmount = capacity - actual;
            }
        }

        // Hard coins pass an extra true to TryAdd, while other types use its defaults.
        if(type == ResourceTypes.HARD_COIN)
        {
            GFFResourcesManager.Instance.TryAdd(type, tryAmount, null, true);
        }
        else
        {
            GFFResourcesManager.Instance.TryAdd(type, tryAmount);
        }
    }

    public void ResetButton()
    {
        GFFResourcesManager.Instance.Reset(type);
        valueToAddInput.text = string.Empty;
    }

    public void FillMaxCapacity()
    {
        if (needWarehouse)
        {
            // Reset first so that adding the full capacity lands exactly on it.
            ResetButton();
            GFFResourcesManager.Instance.TryAdd(type, GetMaxCapacity());
        }
    }

    public int GetMaxCapacity()
    {
        int capacity = 0;
        foreach (var structure in GameFSM.gameData.buildings)
        {
            string prefabPath = string.Format("Buildings/Logic/{0}", structure.Value.originalPrefab);
            Building prefab = Resources.Load<Building>(prefabPath);
            if (prefab != null)
            {
                Warehouse warehouse = prefab.GetComponent<Warehouse>();
                if (warehouse != null)
                {
                    // Level 0 buildings add nothing. Others index capacity by level minus one, so
                    // level 2 reads GetCapacity(type, 1).
                    if (structure.Value.level == 0) continue;
                    int warehouseCapacity = warehouse.GetCapacity(type, structure.Value.level - 1);
                    capacity += warehouseCapacity;
                }
            }
        }
        // The resource's initialCapacity is added even when no warehouse is found.
        capacity += GFFResourcesManager.Instance.GetResourceOption(type).initialCapacity;
        return capacity;
    }
}
