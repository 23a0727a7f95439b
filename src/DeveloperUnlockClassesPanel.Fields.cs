/*
 * Holds a developer panel of fighter class unlocks: the unlock UI entries, the unlock data, a
 * savings count text, and buttons to close the panel and to get savings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DeveloperUnlockClassesPanel
{
    public GladiatorUnlockedUI[] unlocks;
    public RebornButton close;
    public FighterTypeUnlockSO fighterTypesUnlocks;
    public RebornButton getSavings;
    public Text savingsQuantity;
}
