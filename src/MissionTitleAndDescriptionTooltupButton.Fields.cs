/*
 * Gives the tooltip button five title and description string pairs with a Tooltip each, for
 * chained, horde, random, rounds and survival, plus a season Tooltip that has no strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MissionTitleAndDescriptionTooltupButton
{
    public string chainedDesc;
    public string chainedTitle;
    public Tooltip chainedTooltip;
    public string hordeDesc;
    public string hordeTitle;
    public Tooltip hordeTooltip;
    public string randomDesc;
    public string randomTitle;
    public Tooltip randomTooltip;
    public string roundsDesc;
    public string roundsTitle;
    public Tooltip roundTooltip;
    public Tooltip seasonTooltip;
    public string survivalDesc;
    public string survivalTitle;
    public Tooltip survivalTooltip;
}
