/*
 * One member row of the my-clan view: the ClanMember and Clan it shows, its ClanWindow, texts for
 * name, level, fame, power and role, role and inactive images, an online object, a tooltip, and
 * isPlayer with player and non-player colors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowMyClanMemberTemplate
{
    public Image background;
    public ClanMemberTooltip clanMemberTooltip;
    public Clan currentClan;
    public Text fame;
    public Image inactiveIcon;
    public bool isPlayer;
    public ClanWindow mainWindow;
    public ClanMember memberData;
    public GameObject online;
    public Text playerLevel;
    public Text playerName;
    public Text power;
    public Image roleImage;
    public Text roleText;
}

public partial class ClanWindowMyClanMemberTemplate
{
    public Color isPlayerColor;
    public Color noPlayerColor;
}
