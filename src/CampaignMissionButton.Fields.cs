/*
 * Declares the public fields of CampaignMissionButton: three flag sprites and the renderer that
 * shows a flag, star and icon objects, a lock object, a level text mesh and a button material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class CampaignMissionButton
{
    public GameObject bossSpecialIcon;
    public GameObject centerStarImg;
    public Sprite completedFlag;
    public SpriteRenderer flagImg;
    public Sprite lastMissionFlag;
    public GameObject leftStarImg;
    public EasyFontTextMesh levelTxt;
    public GameObject lockImg;
    public Sprite normalFlag;
    public Material originalButtonMaterial;
    public GameObject rightStarImg;
    public GameObject roundsSpecialIcon;
}
