/*
 * Holds a clan join button's references and the clan data it shows, together with a player-clan
 * flag, the current joinState and colours for several of the states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanJoinButton
{
    /// <summary>
    /// These are the six possible values held in joinState.
    /// </summary>
    public enum joinButtonStates { YOURCLAN, HASCLAN, JOIN, SENDREQUEST, NOTREQUIREMENTS, PENDING }

    public Clan clanData;
    public bool isPlayerClan;
    public RebornButton joinButton;
    public ClanWindow mainWindow;
}

public partial class ClanJoinButton
{
    public Color notMinimumRequiremtsColor;
    public Color pendingColor;
    public Color sendRequestColor;
}

public partial class ClanJoinButton
{
    public RebornText joinButtonText;
    public Color joinColor;
    public joinButtonStates joinState;
}
