using UnityEngine;

/// <summary>
/// Experience curve (on a prefab GameFSM instantiates): levels start at 0 with 0 experience, and
/// going from level L - 1 to L takes baseExp * growth^(L - 1) experience.
/// </summary>
public class ExperienceModuleGeneric : MonoBehaviour
{
    public float baseExp = 100f;
    public float growth = 1.5f;
    public int maxLevel = 100;

    /// <summary>Experience needed to go from level _level - 1 to _level.</summary>
    public float GetNeededExpToLevelUp(int _level)
    {
        if (_level <= 0)
            return 0f;
        return baseExp * Mathf.Pow(growth, _level - 1);
    }

    /// <summary>Total experience at which _level starts.</summary>
    public float GetLevelTotalExp(int _level)
    {
        float total = 0f;
        for (int level = 1; level <= _level; level++)
            total += GetNeededExpToLevelUp(level);
        return total;
    }

    /// <summary>Zero-based level reached with _exp; past maxLevel only when not capped.</summary>
    public int GetLevel(int _exp, bool _capAtMaxLevel = false)
    {
        int level = 0;
        float nextLevelExp = GetNeededExpToLevelUp(1);
        while (_exp >= nextLevelExp && nextLevelExp > 0f && (!_capAtMaxLevel || level < maxLevel))
        {
            level++;
            nextLevelExp += GetNeededExpToLevelUp(level + 1);
        }
        return level;
    }

    /// <summary>Experience earned past the start of the current level.</summary>
    public float GetCurrentLevelExp(int _exp)
    {
        return _exp - GetLevelTotalExp(GetLevel(_exp));
    }

    /// <summary>0..1 progress from the start of the current level to the next.</summary>
    public float GetLevelProgress(int _exp)
    {
        float needed = GetNeededExpToLevelUp(GetLevel(_exp) + 1);
        if (needed <= 0f)
            return 1f;
        return Mathf.Clamp01(GetCurrentLevelExp(_exp) / needed);
    }
}
