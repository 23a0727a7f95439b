using UnityEngine;

/// <summary>
/// An empty base type. It only marks loot components.
/// </summary>
public abstract class AbstractLootItem : MonoBehaviour
{
}
