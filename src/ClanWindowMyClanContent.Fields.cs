/*
 * The my-clan view: texts for the clan's id, name, description, language, join type, members,
 * battle wins and fame values, a banner, and buttons for editing, leaving, sharing, ranking,
 * retrying and previous war results. It also holds tooltips, loading and error objects, and a
 * member row template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowMyClanContent
{
    public RebornButton bannerButtonTooltip;
    public const string CLAN_PERSMISSION_ANYONE = "CLAN_PERSMISSION_ANYONE";
    /// <summary>
    /// These are the same values as the permission constants in ClanWindowJoinClanTemplate, and
    /// each equals its name.
    /// </summary>
    public const string CLAN_PERSMISSION_REQUEST = "CLAN_PERSMISSION_REQUEST";
    public Text clanBattleWins;
    public Text clanCurrentFame;
    public Clan clanData;
    public Text clanDesc;
    public Text clanId;
    public Text clanMembers;
    public Text clanMinimumFame;
    public Text clanName;
    public Text clanSuperFame;
    public GameObject content;
    public RebornButton editClanButton;
    public GameObject errorMode;
    public RebornButton fameButtonTooltip;
    public UIClanBanner flag;
    public RebornButton goToRankingButton;
    public bool isSimplified;
    public Text language;
    public RebornButton leaveButton;
    public GameObject loading;
    public RebornButton retryButton;
    public RebornButton shareButton;
    public Text typeOfJoin;
    public RebornButton visitorBackButton;
}

public partial class ClanWindowMyClanContent
{
    /// <summary>
    /// Set on the component; this is the only color field declared for this view.
    /// </summary>
    public Color clanWithWarFameColor;
}

public partial class ClanWindowMyClanContent
{
    public ClanFameTooltip clanFameTooltip;
    public ClanLevelTooltip clanLevelTooltip;
    public ClanWindowMyClanMemberTemplate clanMemberTemplate;
    public RebornButton clanWarsPreviousResult;
    public ClanJoinButton joinButton;
}
