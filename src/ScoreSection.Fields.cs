using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ScoreSection
{
    public string CLAN_WAR_END;
    public string CLAN_WAR_TIME_END_TITLE;
    public string CLAN_WAR_TIME_START_TITLE;
    public bool isPreviousWar;
}
