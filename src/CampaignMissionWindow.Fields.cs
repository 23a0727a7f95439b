/*
 * Holds CampaignMissionWindow's UI references, including arrays of difficulty buttons, flag
 * sprites and star images that stay null until assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class CampaignMissionWindow
{
    public MissionWindowDifficulty[] difficultyButtons;
    public Image flagImage;
    public Sprite[] flags;
    public Text levelNameTxt;
    public Text normalBaseLvlTxt;
    public Image[] stars;
}
