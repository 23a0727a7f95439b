/*
 * Holds the state of ChainedCombatWindowFrame: the chained match, event data and event id it works
 * with, two guarantee titles with their placeholders, and prefabs plus a live instance for the
 * chained and guarantee modules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChainedCombatWindowFrame
{
    public SerializableChainedMatch chainedMatch;

    public GameObject currentGuaranteePlaceHolder;

    public GuaranteeRewardsModule currentGuaranteeRewardsModuleClone;

    public string currentGuaranteeTitle;

    public LiveEventData eventData;

    public string eventId;

    public GameObject finalGuaranteePlaceHolder;

    public string finalGuaranteeTitle;

    public ChainedModule chainedModule;

    public ChainedModule chainedModulePrefab;

    public GameObject chainedScrollPlaceHolder;

    public GuaranteeRewardsModule guaranteeRewardsPrefab;
}
