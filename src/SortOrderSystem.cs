using UnityEngine;

/// <summary>
/// Keeps the fighters' draw order in step with their depth on the grid: the fighter nearer to
/// the camera is drawn over the one behind it.
/// </summary>
public class SortOrderSystem
{
    private static SortOrderSystem instance;

    public static SortOrderSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SortOrderSystem();
            }
            return instance;
        }
    }

    public void UpdateVisibleOrder()
    {
        if (CombatManager.Instance == null)
        {
            return;
        }

        AbstractFighter[] _fighters = CombatManager.Instance.GetFighters();
        for (int i = 0; i < _fighters.Length; i++)
        {
            Renderer[] _renderers = _fighters[i].GetComponentsInChildren<Renderer>();
            // Lower z is nearer to the combat camera, so it gets the higher sorting order.
            int _order = -Mathf.RoundToInt(_fighters[i].transform.position.z * 10f);
            for (int j = 0; j < _renderers.Length; j++)
            {
                _renderers[j].sortingOrder = _order;
            }
        }
    }
}
