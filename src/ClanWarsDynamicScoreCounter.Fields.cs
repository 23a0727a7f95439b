/*
 * Holds a score counter's text, last score, change time and a flag marking whether it belongs to
 * my team.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsDynamicScoreCounter
{
    public bool isMyTeam;
    public int lastScore;
    public Text myText;
    public float timeToChange;
}
