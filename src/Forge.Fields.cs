/*
 * Holds the Forge's weapon ScriptableObject, a tutorial flag, a bool array and an int array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Forge
{
    public ForgeWeaponSO forgeWeaponsScriptable;
    public bool isTutorial;
    public bool[] legendaryForgeAvailable;
    public int[] maxWeaponForgeMetalevel;
}
