/*
 * Declares MultiplayerEventDetailWindowRankingModule references: player and clan name and position
 * texts, two ranking buttons, a clan banner, a division logo, an empty-clan image, a fixed icon,
 * event data, a useDinamicShield flag and a window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowRankingModule
{
    public Text clanNameLabel;
    public Text clanPosition;
    public RebornButton clanRanking;
    public LeagueEvent leagueEvent;
    public MultiplayerEvent multiplayerEvent;
    public Text nameLabel;
    public Text position;
    public bool useDinamicShield;
    public MultiplayerEventDetailWindow window;
}

public partial class MultiplayerEventDetailWindowRankingModule
{
    public UIClanBanner clanLogo;
    public DivisionLogo divisionLogo;
    public Image emptyClanImage;
    public Sprite fixedIcon;
    public RebornButton ranking;
}
