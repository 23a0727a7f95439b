/*
 * Holds level tables for a clan building: capacity and orb activation cost, each stored as one
 * entry per level. It also keeps rows of donation parameters, each pairing a bonus type, per-level
 * values and a duration in hours with a resource and fighter stats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanBuilding
{
    public DonationsParameters[] donationsParametersTable;
    public int[] maxCapacityForLevel;
}
public partial class ClanBuilding
{
    partial class DonationsParameters
    {
        public double bonusDurationInHours;
        public float[] bonusLevelValues;
        public BonusTypes bonusType;
    }
}

public partial class ClanBuilding
{
    public int[] orbsActivationCostByLevel;
}

public partial class ClanBuilding
{
    partial class DonationsParameters
    {
        public ResourceTypes associatedResource;
        public FighterStatSO[] fighterStats;
    }
}
