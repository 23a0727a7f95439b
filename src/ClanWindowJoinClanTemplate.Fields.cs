/*
 * One row of a clan list: the Clan it shows, its owning ClanWindow, texts for the clan's details,
 * a banner, buttons, a background and par colors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowJoinClanTemplate
{
    public Image background;
    /// <summary>
    /// These values equal their names and match the constants of the same name in
    /// ClanWindowMyClanContent.
    /// </summary>
    public const string CLAN_PERSMISSION_ANYONE = "CLAN_PERSMISSION_ANYONE";
    public const string CLAN_PERSMISSION_REQUEST = "CLAN_PERSMISSION_REQUEST";
    public RebornButton clanButton;
    public Clan clanData;
    public Text clanFame;
    public Text clanMasterName;
    public Text clanMembers;
    public Text clanName;
    public Text clanPower;
    public Text description;
    public Text kindOfClan;
    public ClanWindow mainWindow;
}

public partial class ClanWindowJoinClanTemplate
{
    public Color noParColor;
    public Color parColor;
}

public partial class ClanWindowJoinClanTemplate
{
    public UIClanBanner clanBanner;
    public ClanJoinButton joinButton;
}
