/*
 * TeamScore's fields are split across two partial parts of one class in this file: texts, a
 * my-team flag, a laurel object and a clan banner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TeamScore
{
    public Text arenasAmount;
    public bool isMyTeam;
    public Text pointPerMinute;
    public Text teamName;
}

public partial class TeamScore
{
    public GameObject flagLaurel;
    public UIClanBanner teamFlag;
}
