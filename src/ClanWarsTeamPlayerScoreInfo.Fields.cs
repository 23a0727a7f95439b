using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsTeamPlayerScoreInfo
{
    public List<ClanWarsPlayerScoreInfo> cachedListPlayerScore = new List<ClanWarsPlayerScoreInfo>();
    public Transform content;
}

partial class ClanWarsTeamPlayerScoreInfo
{
    public ClanWarsPlayerScoreInfo playerScoreTemplate;
}
