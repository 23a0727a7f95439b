/*
 * The clan wars HUD keeps its inspector references in two partial declarations. They cover the
 * capture point, ranking, info, clan and war-ended windows, the city and info buttons, the chat
 * button and chat views, both banner captures, the spectator mode object, and the rewards and
 * score sections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsHud
{
    public ClanWarsCapturePointWindows capturePointWindow;
    public UIClanChatButton chatButton;
    public Transform chatHud;
    public RebornButton cityBtn;
    public YesNoWindow clanWarEnded;
    public ClanWarsRankingWindow clanWarRanking;
    public ClanWarsInfoWindow clanWarsInfoWindow;
    public ClanWindow clanWindow;
    public ClanBannerCapture enemyBannerCapture;
    public RebornButton infoButton;
    public GameObject spectatorMode;
    public UIClan uiClan;
    public UIClanChat uiClanChat;
    public ClanBannerCapture yourBannerCapture;
}

public partial class ClanWarsHud
{
    public ClanWarsMaxRewardsSection rewards;
    public ScoreSection score;
}
