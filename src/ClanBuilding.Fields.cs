using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanBuilding
{
    public DonationsParameters[] donationsParametersTable;
    public int[] maxCapacityForLevel;
}
partial class ClanBuilding
{
    partial class DonationsParameters
    {
        public double bonusDurationInHours;
        public float[] bonusLevelValues;
        public BonusTypes bonusType;
    }
}

partial class ClanBuilding
{
    public int[] orbsActivationCostByLevel;
}

partial class ClanBuilding
{
    partial class DonationsParameters
    {
        public ResourceTypes associatedResource;
        public FighterStatSO[] fighterStats;
    }
}
