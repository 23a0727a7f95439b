/*
 * Holds the pieces of a combat window frame: placeholders for the guarantee, counter and fixed
 * reward sections, a title key, and the three modules that fill them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CombatmWindowFrame
{
    public GameObject guaranteeRewardPlaceHolder;

    /// <summary>
    /// A text key for the guarantee section's title.
    /// </summary>
    public string guaranteeTitleKey;

    public GameObject countersPlaceHolder;

    public GameObject fixedRewardPlaceHolder;

    public GuaranteeRewardsModule guaranteeRewardsModule;

    public CounterCombatWindowModule countersModule;

    public RewardsModuleWorldMapMission rewardsModule;
}
