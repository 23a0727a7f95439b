/*
 * Declares an achievement list, a template and a garbage list; both lists start empty rather than
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class AchievementsDeveloperPanel
{
    public List<AchievementMission> achievements = new List<AchievementMission>();
    public List<GameObject> garbage = new List<GameObject>();
    public AchievementsDeveloperTemplate template;
}
