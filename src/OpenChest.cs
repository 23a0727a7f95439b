using UnityEngine;

/// <summary>
/// The chest shown in a season merchant chest panel.
/// </summary>
public class OpenChest : MonoBehaviour
{
}
