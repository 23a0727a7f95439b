/*
 * Gives MissionWindowDifficulty its difficulty, dot objects, circle parent, power text, button and
 * selected background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MissionWindowDifficulty
{
    public GameObject circleParent;
    /// <summary>
    /// Typed as MatchDifficulties, so it reads NORMAL until it is set.
    /// </summary>
    public MatchDifficulties difficulty;
    public GameObject[] dots;
    public Text power;
    public RebornButton rebornButton;
    public GameObject selectedBackground;
}
