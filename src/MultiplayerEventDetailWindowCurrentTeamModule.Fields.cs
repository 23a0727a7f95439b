/*
 * Declares MultiplayerEventDetailWindowCurrentTeamModule references: the event, two texts, two
 * change buttons, two outdated-info images, per-fighter info widgets and a stats wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowCurrentTeamModule
{
    public MultiplayerEvent multiplayerEvent;
    public Text rewardChangeTeam;
    public Text totalPower;
}

public partial class MultiplayerEventDetailWindowCurrentTeamModule
{
    public RebornButton changeBlue;
    public RebornButton changeOrange;
    public Image exclamationOutDatedInfo;
    public MultiplayerEventDetailWindowFighterInfo[] fightersInfo;
    public Image OutDatedInfo;
    public FighterStatsMonobehaviourWrapper referenceStats;
}
