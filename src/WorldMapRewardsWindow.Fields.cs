/*
 * Public fields only: a ChestRewardsWindow prefab and an instance of that type, a RewardsRegistry,
 * and the Transform named as the rewards window's anchor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class WorldMapRewardsWindow
{
    public ChestRewardsWindow chestRewardsWindowInstance;
    public ChestRewardsWindow chestRewardsWindowPrefab;
    public RewardsRegistry rewardsRegistry;
    public Transform rewardsWindowAnchor;
}
