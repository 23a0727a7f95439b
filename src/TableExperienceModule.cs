using UnityEngine;

/// <summary>
/// Experience levels read from a table (the clan's): expPerLevel[i] is the experience that takes
/// level i to level i + 1, so the levels run from 0 to the table's length.
/// </summary>
public class TableExperienceModule : MonoBehaviour
{
    public float[] expPerLevel = new float[0];

    /// <param name="_startAtOne">True numbers the levels from 1, false from 0.</param>
    public int GetLevel(float _xp, bool _startAtOne)
    {
        float remaining;
        int level = Walk(_xp, out remaining);
        return _startAtOne ? level + 1 : level;
    }

    /// <summary>Experience gained inside the current level.</summary>
    public float GetCurrentLevelExp(float _xp)
    {
        float remaining;
        Walk(_xp, out remaining);
        return remaining;
    }

    /// <summary>Part of the current level done, from 0 to 1; 1 at the last level.</summary>
    public float GetLevelProgress(float _xp)
    {
        float remaining;
        int level = Walk(_xp, out remaining);
        return level < expPerLevel.Length && expPerLevel[level] > 0f ? remaining / expPerLevel[level] : 1f;
    }

    /// <summary>Experience that takes the level before _level to _level.</summary>
    public float GetNeededExpToLevelUp(int _level)
    {
        if (expPerLevel.Length == 0)
            return 0f;
        return expPerLevel[Mathf.Clamp(_level - 1, 0, expPerLevel.Length - 1)];
    }

    private int Walk(float _xp, out float _remaining)
    {
        int level = 0;
        _remaining = _xp;
        while (level < expPerLevel.Length && _remaining >= expPerLevel[level])
        {
            _remaining -= expPerLevel[level];
            level++;
        }
        return level;
    }
}
