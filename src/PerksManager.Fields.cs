/*
 * Holds PerksManager's static _instance, its perks array, and the forceClanLevel flag with its
 * clanLevelForced value; PerkData wraps one Perk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PerksManager
{
    public static PerksManager _instance;
    public int clanLevelForced;
    public bool forceClanLevel;
    public Perk[] perks;
}
public partial class PerksManager
{
    partial class PerkData
    {
        public Perk perk;
    }
}
