/*
 * Holds a description text, a private mission reference and star objects, whose list starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class AchievementsDeveloperTemplate
{
    public Text achievementDesc;
    private AchievementMission m_achievement;
    public List<GameObject> starsOn = new List<GameObject>();
}
