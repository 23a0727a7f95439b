/*
 * Caps how many gladiators the residence allows from a per-level table, and sets the hire count
 * statically.
 */
using UnityEngine;

public partial class GladiatorResidence : Building
{
    #region JALRARA_AutoGen

    static GladiatorResidence()
    {
        AVAILABLE_GLADIATORS_TO_HIRE = 3;
    }

    #endregion JALRARA_AutoGen

    #region UnityLlifeCycle

    protected override void Start()
    {
        base.Start();
    }

    #endregion

    public int GetMaxGladiatorsAllowed(int _level)
    {
        // Levels outside the table yield 0 instead of throwing; GetMaxCapacity reads the last
        // entry.
        if (_level >= maxGladiatorsAllowed.Length || _level < 0)
        {
            return 0;
        }
        return maxGladiatorsAllowed[_level];
    }

    public int GetMaxGladiatorsAllowed()
    {
        return GetMaxGladiatorsAllowed(GetLevel() - 1);
    }

    public int GetMaxCapacity()
    {
        return GetMaxGladiatorsAllowed(maxGladiatorsAllowed.Length - 1);
    }
}
