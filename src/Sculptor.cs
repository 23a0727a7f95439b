/*
 * Looks up the sculptor's per-level statue limits and finds statues by orb color and size.
 */
using UnityEngine;

public partial class Sculptor : Building
{
    public int GetMaxStatues(int _level)
    {
        // Out-of-range levels allow 0 statues.
        if (_level >= maxStatuesAllowed.Length || _level < 0)
        {
            return 0;
        }

        return maxStatuesAllowed[_level];
    }

    public int GetMaxColorStatues()
    {
        int level = GetLevel() - 1;

        // Unlike GetMaxStatues, out-of-range levels are clamped to the first or last entry instead
        // of giving 0; for example, index 7 with 3 entries uses the last one.
        if (level <= 0)
        {
            return maxColorStatuesAtLevel[0];
        }
        else if (level >= maxColorStatuesAtLevel.Length)
        {
            return maxColorStatuesAtLevel[maxColorStatuesAtLevel.Length - 1];
        }

        return maxColorStatuesAtLevel[level];
    }

    public int GetMaxStatues()
    {
        return GetMaxStatues(GetLevel() - 1);
    }

    public SculptorStatue GetStatue(OrbManager.OrbColor _color, OrbManager.OrbSize _size)
    {
        SculptorStatue result = null;
        SculptorStatue[] statuesSet = statues;

        // Linear search that returns the first statue matching both color and size, or null when
        // none matches.
        for (int i = 0; i < statuesSet.Length; i++)
        {
            SculptorStatue statue = statuesSet[i];
            if (statue.orbColor == _color && statue.orbSize == _size)
            {
                result = statue;
                break;
            }
        }

        return result;
    }
}
