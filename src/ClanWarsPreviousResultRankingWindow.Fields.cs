/*
 * References for a past war's ranking view: a clan name text, a clan banner and a team ranking
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsPreviousResultRankingWindow
{
    public Text clanName;
}

public partial class ClanWarsPreviousResultRankingWindow
{
    public UIClanBanner clanFlag;
    public ClanWarsTeamPreviousPlayerScoreInfo teamRanking;
}
