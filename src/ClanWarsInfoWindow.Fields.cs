using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsInfoWindow
{
    public ClanWarsRewardSection cachedRewardSectionInstance;
    public ClanWarsInfoStateSection cachedWarInfoSectionInstance;
    public GameObject rewardSection;
}
