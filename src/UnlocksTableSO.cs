using UnityEngine;

/// <summary>
/// The unlocks a fighter gets at each meta level.
/// </summary>
public class UnlocksTableSO : ScriptableObject
{
    public FighterManager.UnlockInfo[] unlocks = new FighterManager.UnlockInfo[0];
}
