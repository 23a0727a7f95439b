using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsCapturePointPath
{
    public Color canAttackColor;
    public Color myClanColor;
    public Color neutralColor;
}

partial class ClanWarsCapturePointPath
{
    public ClanWarsCapturePointVisual pointA;
    public ClanWarsCapturePointVisual pointB;
}

partial class ClanWarsCapturePointPath
{
    public LineRenderer pathLineRenderer;
}
