/*
 * Gives MapHud its references to the world map's windows, buttons, clan chat, dialog manager and
 * challenge progress widgets, along with a sound clip, a timing value and a setup flag. The fields
 * are split over two partial declarations, and the second one adds the hud and resources
 * GameObjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MapHud
{
    public BossDialog bossMapDialogPrefab;
    public GFFBuyHardWindow buyHardWindow;
    /// <summary>
    /// MissionInfoWindow is abstract, so this field, like randomMissionWindow, can only hold an
    /// instance of a derived class.
    /// </summary>
    public MissionInfoWindow campaignMissionWindow;
    public UIClanChatButton chatButton;
    public RebornButton cityBtn;
    public DialogManager dialogManager;
    public RebornButton goToLastMissionButton;
    public AudioClip goToLastMissionFlagSound;
    public HardCoinsSavingsButton hardCoinsSavingsButton;
    public HardCoinsSavingsWindow hardCoinsSavingsWindow;
    public RebornButton hideNotificationsBtn;
    /// <summary>
    /// A bool field, so it reads false until some code sets it.
    /// </summary>
    public bool isSetup;
    public RebornButton notificationsBtn;
    public GameObject notificationsList;
    /// <summary>
    /// There are two ChallengeProgressUI references, one for hard combats and one for normal
    /// combats.
    /// </summary>
    public ChallengeProgressUI progressOfHardCombats;
    public ChallengeProgressUI progressOfNormalCombats;
    public MissionInfoWindow randomMissionWindow;
    public SinglePlayerEventWindow singlePlayerEventWindow;
    public SinglePlayerEventWithLivesWindow singlePlayerEventWithLivesWindow;
    public StageInfoWindow stageInfoWindow;
    /// <summary>
    /// A float field, so it starts at 0 until it is assigned.
    /// </summary>
    public float timeToFocusOnNextMission;
    public UIClanChat uiClanChat;
    public WorldMapRewardsWindow worldMapRewardsWindow;
    public YesNoWindow yesONoWindow;
}

partial class MapHud
{
    public GameObject hud;
    public GameObject resources;
}
