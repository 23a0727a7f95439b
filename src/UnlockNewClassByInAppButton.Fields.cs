/*
 * Holds a fighter-type unlock table and an unlock group, whose type is nested in that table's
 * class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UnlockNewClassByInAppButton
{
    public FighterTypeUnlockSO fighterUnlockTable;

    public FighterTypeUnlockSO.UnlockGroupSerializableContent unlockGroup;
}
