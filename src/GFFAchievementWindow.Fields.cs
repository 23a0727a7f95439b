/*
 * Holds the achievement window's data: the mission list and the info rows, a completed count and
 * label, and the grid parent and template object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFAchievementWindow
{
    /// <summary>
    /// Both lists start empty rather than null on a new instance.
    /// </summary>
    public List<AchievementMission> achievements = new List<AchievementMission>();
    public List<GFFAchievementInfo> achievementsInfo = new List<GFFAchievementInfo>();
    public int allLevelsCompletedAchievements;
    public Text completedAchievemetns;
    public Transform gridAchievement;
    public GameObject predeterminateAchievement;
}
