/*
 * Fields of the partial GFFRankingRow class, declared in two partial blocks that the compiler
 * merges into one type: rank, name, level and fame texts, profile images and border, three colors,
 * a button, a user id and a league event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFRankingRow
{
    public Color colorActiveUser;
    public Color colorImpar;
    public Color colorPar;
    public Texture2D facebookPicture;
    public Text fameTxt;
    public Text lvlTxt;
    public Text playerNameTxt;
    public Image profileFacebookPic;
    public Text rankPosTxt;
    public RebornButton rowBtn;
    public Image scoreImage;
    public string userID;
}

public partial class GFFRankingRow
{
    public DivisionLogo divisionImage;
    public LeagueEvent league;
    public PlayerOptionsTooltip optionsTooltip;
    public Image profileFacebookBorder;
    public Image profileImage;
}
