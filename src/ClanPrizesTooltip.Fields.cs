/*
 * Holds the season-end clan rewards asset, a clamp text, and five prize texts numbered 1 to 5.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanPrizesTooltip
{
    public Text clamptext;
    public OnlineClanSeasonEndSO clanRewards;
    public Text prize1;
    public Text prize2;
    public Text prize3;
    public Text prize4;
    public Text prize5;
}
