using UnityEngine;

/// <summary>
/// Holds no fields of its own; only the asset type is defined here.
/// </summary>
public class UnlocksTableSO : ScriptableObject
{
}
