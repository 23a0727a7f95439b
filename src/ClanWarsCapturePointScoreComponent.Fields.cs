/*
 * Holds the score view for one capture point, with matching sets of fields for my team and for the
 * enemy. Each side has a name text, score and dead-zone sliders with their texts, a clamp text, a
 * flag, a background and a laurel. The view also keeps a DOTween Sequence for score animation,
 * colours for each kind of ownership, and colours for text below or above the dead zone.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointScoreComponent
{
    public Text enemyClampText;
    public Slider enemyDeadZoneSlider;
    public Text enemyDeadZoneText;
    public Text enemyName;
    public Slider enemySlider;
    public Text myteamClampText;
    public Slider myTeamDeadZoneSlider;
    public Text myTeamDeadZoneText;
    public Text myteamName;
    public Slider myTeamSlider;
    public Text optionalLabelForLatestUserScore;
    public Sequence scoreAnimationSeq;
    public Image swordsBackground;
}

public partial class ClanWarsCapturePointScoreComponent
{
    public Color colorTextLessThanDeadZone;
    public Color colorTextMoreThanDeadZone;
    public Color enemyOwnTheCapturePoint;
    public Color myTeamOwnTheCapturePoint;
    public Color noOneOwnTheCapturePoint;
    public Color userLastScoreLabelColor;
}

public partial class ClanWarsCapturePointScoreComponent
{
    public Image enemyBackground;
    public UIClanBanner enemyFlag;
    public Image enemyLaurel;
    public Image myTeamBackground;
    public UIClanBanner myteamFlag;
    public Image myTeamLaurel;
}
