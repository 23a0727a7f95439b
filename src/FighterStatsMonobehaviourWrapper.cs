using UnityEngine;

/// <summary>
/// Carries a fighter's stats on its stats prefab.
/// </summary>
public class FighterStatsMonobehaviourWrapper : MonoBehaviour
{
    public FighterStats fighterStats;
}
