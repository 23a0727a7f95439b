/*
 * Holds the tooltip's text labels for the level, the current experience and the experience for the
 * next level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanLevelTooltip
{
    public Text currentExp;
    public Text level;
    public Text nextLevelExp;
}
