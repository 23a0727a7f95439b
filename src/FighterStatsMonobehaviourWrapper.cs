using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; it has no fields or methods of its own.
/// </summary>
public class FighterStatsMonobehaviourWrapper : MonoBehaviour
{
}
