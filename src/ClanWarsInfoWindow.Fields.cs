/*
 * References to one reward section, one war-state section and the reward section's game object,
 * all assigned on the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsInfoWindow
{
    public ClanWarsRewardSection cachedRewardSectionInstance;
    public ClanWarsInfoStateSection cachedWarInfoSectionInstance;
    public GameObject rewardSection;
}
