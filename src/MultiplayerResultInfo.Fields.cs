/*
 * Declares MultiplayerResultInfo references for one result: the detailed MatchResult and its
 * summary, enemy entries, and labels for user, fame, hard coins, date and revenge. It also holds
 * winner and loser title colors, a thumbnail auto-hide element, and claim, claimed, no-reward,
 * replay and revenge controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerResultInfo
{
    public RebornButton claimRewardsButton;
    public Text dateAgoLabel;
    public MatchResult detailedResult;
    public MultiplayerResultEnemyInfo[] enemyInfos;
    public Text fameLabel;
    public Text fameOffset;
    public Text hardCoinsQuantityLabel;
    public MatchResultSummary resultSummary;
    public Text revengeText;
    public ScrollAutoHideElement thumbnailParentAutoHide;
    public Text userLevelLabel;
    public Text userNameLabel;
    public Text userPowerLabel;
    public Text wonOrLostTitle;
}

public partial class MultiplayerResultInfo
{
    public Color loserTitleColor;
    public Color winnerTitleColor;
}

public partial class MultiplayerResultInfo
{
    public GameObject claimedRewardsButton;
    public GameObject gameOffsetGroup;
    public GameObject noRewardButton;
    public RebornButton replayButton;
    public RebornButton revengeButton;
}
