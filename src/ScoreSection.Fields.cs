/*
 * Three string constants, each equal to its own name, for clan war end and time titles, plus an
 * isPreviousWar flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ScoreSection
{
    public const string CLAN_WAR_END = "CLAN_WAR_END";
    public const string CLAN_WAR_TIME_END_TITLE = "CLAN_WAR_TIME_END_TITLE";
    public const string CLAN_WAR_TIME_START_TITLE = "CLAN_WAR_TIME_START_TITLE";
    public bool isPreviousWar;
}
