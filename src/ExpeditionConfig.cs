using UnityEngine;

/// <summary>
/// Tuning for the developer god mode: how much the enemies' maximum life is multiplied by.
/// </summary>
public class ExpeditionConfig : ScriptableObject
{
    private static ExpeditionConfig instance;

    public static ExpeditionConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = CreateInstance<ExpeditionConfig>();
            }
            return instance;
        }
    }

    public float godMultiplier = 1f;
}
