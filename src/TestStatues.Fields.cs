/*
 * Test inputs for statues: fighter type, group, unlock table, HQ level and iteration count, plus
 * int counters named per fighter variant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TestStatues
{
    public FighterTypes selectedFighterType;
    public int dual_female;
    public FighterTypeUnlockSO fighterTypeUnlockTable;
    public int numberOfIterations;
    public FighterTypeUnlockSO.UnlockGroup selectedFigtherGroup;
    public int spear_male;
    public int ss_female;
    public int ss_male;
    public int th_dumb;
    public int th_female;
    public int th_male;
    public int testHqLevel;
}
