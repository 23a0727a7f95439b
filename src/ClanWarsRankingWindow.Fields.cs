/*
 * Two team ranking lists, one for each side, plus a score section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsRankingWindow
{
    public ClanWarsTeamPlayerScoreInfo enemyTeamRanking;
    public ClanWarsTeamPlayerScoreInfo myTeamRanking;
    public ScoreSection score;
}
