/*
 * Holds a path between two capture point visuals, pointA and pointB, drawn by a LineRenderer. It
 * keeps three colours: one for can-attack, one for my clan and one for neutral.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointPath
{
    public Color canAttackColor;
    public Color myClanColor;
    public Color neutralColor;
}

public partial class ClanWarsCapturePointPath
{
    public ClanWarsCapturePointVisual pointA;
    public ClanWarsCapturePointVisual pointB;
}

public partial class ClanWarsCapturePointPath
{
    public LineRenderer pathLineRenderer;
}
