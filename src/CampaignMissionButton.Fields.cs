using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class CampaignMissionButton
{
    public GameObject bossSpecialIcon;
    public Button btn;
    public GameObject centerStarImg;
    public Sprite completedFlag;
    public Image flagImg;
    public Sprite lastMissionFlag;
    public GameObject leftStarImg;
    public GameObject levelTxt;
    public GameObject lockImg;
    public Sprite normalFlag;
    public Material originalButtonMaterial;
    public GameObject rightStarImg;
    public GameObject roundsSpecialIcon;
}
