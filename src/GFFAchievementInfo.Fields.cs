/*
 * Defines the three states an achievement row can be in and holds the row's UI and its
 * AchievementMission.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class GFFAchievementInfo
{
    /// <summary>
    /// The members take 0, 1 and 2 in order, so until set, a new instance's states field is
    /// complete, the value-0 member.
    /// </summary>
    public enum States
    {
        complete,
        incomplete,
        totallyComplete
    }
}

partial class GFFAchievementInfo
{
    public RebornButton btnReclaim;
    public Text desc;
    public GameObject goComplete;
    public GameObject goIncomplete;
    public Text howMany;
    public AchievementMission myMission;
    public Text revenue;
    public GameObject shine;
    public Slider sliderHowMany;
    public Image[] stars;
    public States states;
}
