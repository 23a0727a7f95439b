using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class CampaignMissionWindow
{
    public List<MissionWindowDifficulty> difficultyButtons = new List<MissionWindowDifficulty>();
    public Image flagImage;
    public Sprite[] flags;
    public string levelNameTxt;
    public Text normalBaseLvlTxt;
    public MatchDifficulties selectedDifficulty;
    public MapMission selectedMission;
    public Image[] stars;
}
