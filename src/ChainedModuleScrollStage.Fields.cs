/*
 * Holds one stage node of the chained scroll: its match, stage number and hqLevel, a button, a
 * reward flag, images for chest, shield, arrow, bar and check, and sprites for shields and chests.
 */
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

    public Image arrow;

    public Image barBg;

    public Image blueBg;

    public Image checkImage;

    public Sprite defaultShield;

    public Sprite disabledChest;

    public Sprite enabledChest;

    public Sprite hordeShield;

    public Sprite roundsShield;

    public Sprite survivalShield;
}
