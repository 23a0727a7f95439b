/*
 * A team's score list: a row template, the content transform and a list of row components that
 * starts empty rather than null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsTeamPlayerScoreInfo
{
    public List<ClanWarsPlayerScoreInfo> cachedListPlayerScore = new List<ClanWarsPlayerScoreInfo>();
    public Transform content;
}

public partial class ClanWarsTeamPlayerScoreInfo
{
    public ClanWarsPlayerScoreInfo playerScoreTemplate;
}
