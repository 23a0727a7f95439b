/*
 * Looks up the build-time modifier for a residence level.
 */
using System.Runtime;
using UnityEngine;
using DG.Tweening;

public partial class CityResidence : Building
{
public float GetBuildTimeMod(int _level) {
        // Any level outside the table yields 0.
        if (_level >= buildTimeModLevels.Length || _level < 0)
        {
            return 0;
        }

        return buildTimeModLevels[_level];
    }

    public float GetBuildTimeMod()
    {
        // Levels are 1-based but the table is 0-based.
        return GetBuildTimeMod(GetLevel() - 1);
    }
}
