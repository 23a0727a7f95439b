/*
 * Holds the capture point window's state and widgets: the cached capture point, and flags for
 * combat, giving orders and cancelling orders, with error strings for combat and orders. It also
 * holds the action, play and give-orders buttons with their texts, the cooldown sections, the
 * loading and content objects, and sub-components for info, score and battle history. Colour
 * fields give the combat and order buttons their activated, deactivated and cancel looks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointWindows
{
    public RebornButton actionButton;
    public Text actionButtonText;
    public ClanWarsCapturePoint cachedCapturePoint;
    public bool cancelOrders;
    public bool canCombat;
    public bool canGiveOrders;
    public string combatError;
    public GameObject content;
    public GameObject cooldownSection;
    public Text cooldownTime;
    public Text giveOrdersButtonText;
    public GameObject giveOrdersCooldown;
    public Text giveOrdersCooldownText;
    public string giveOrdersError;
    public GameObject loading;
    public RebornButton playButton;
    public Text titleText;
}

public partial class ClanWarsCapturePointWindows
{
    public Color combatButtonActivateColor;
    public Color deActivateButtonColor;
}

public partial class ClanWarsCapturePointWindows
{
    public ClanWarsCapturePointBattleHistoricComponent battleHistoricComponent;
    public Color cancelYourOrderColor;
    public ClanWarsCapturePointInfoComponent capturePointInfo;
    public Color giveOrderActivateColor;
    public RebornButton giveOrdersButton;
    public ClanWarsCapturePointScoreComponent scoreComponent;
}
