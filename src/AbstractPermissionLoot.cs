using UnityEngine;

/// <summary>
/// Permission that has to accomplish before being able to pick the item loot
/// </summary>
public abstract class AbstractPermissionLoot : ScriptableObject
{
    /// <summary>
    /// The checker for the permission
    /// </summary>
    /// <returns>True if we can pick the loot</returns>
    public abstract bool HasPermission();
}
