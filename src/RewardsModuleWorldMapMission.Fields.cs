/*
 * Holds the default GFFResourceIconPair and the rewards message Text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RewardsModuleWorldMapMission
{
    public GFFResourceIconPair defaultRewardPair;
    public Text rewardsMsg;
}
