using UnityEngine;

/// <summary>
/// Carries no state or behaviour of its own.
/// </summary>
public class HelmetBools : MonoBehaviour
{
}
