/*
 * Holds string inputs for a demo: three arena strings, team ids for own, owner and target, and the
 * points to add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsDemo
{
    public string arenaStr;
    public string arenaStr2;
    public string arenaStr3;
    public string ownerTeamId;
    public string pointsToAddStr;
    public string targetTeamId;
    public string teamId;
}
