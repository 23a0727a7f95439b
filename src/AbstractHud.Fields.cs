/*
 * Declares only the inspector-visible fields of a HUD: text labels, a division logo, a league
 * event, a radial bar and two flags.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class AbstractHud
{
    public DivisionLogo divisionIcon;
    public UnityEngine.UI.Text fame;
    /// <summary>
    /// Both flags start false unless set in the inspector or by other code.
    /// </summary>
    public bool hasBeenInitialized;
    public bool isSpectatorHud;
    public LeagueEvent leagueEvent;
    public UnityEngine.UI.Text prestige;
    public UnityEngine.UI.Text prestigeParent;
    public UnityEngine.UI.Text userName;
    public RadialXpBar xpBar;
}
