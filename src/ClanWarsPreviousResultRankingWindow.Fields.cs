using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsPreviousResultRankingWindow
{
    public Text clanName;
}

partial class ClanWarsPreviousResultRankingWindow
{
    public UIClanBanner clanFlag;
    public ClanWarsTeamPreviousPlayerScoreInfo teamRanking;
}
