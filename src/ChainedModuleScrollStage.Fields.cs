using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChainedModuleScrollStage
{
    public Image chestImage;

    public GameObject countersWarning;

    public GameObject guaranteeReward;

    public int hqLevel;

    public SerializableChainedMatch match;

    public Image shield;

    public bool showRewardsAndCounters;

    public RebornButton stageButton;

    public int stageNumber;
}
