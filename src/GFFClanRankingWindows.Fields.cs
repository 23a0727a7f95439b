/*
 * Holds the clan ranking window's state across three partial blocks: prize labels and rewards, row
 * colors, local and global buttons with enabled and disabled sprites, error and loading UI,
 * previous-league controls, a row template and busy flags. Flags for cleaning and fetching the
 * leaderboard let code tell whether those steps are in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFClanRankingWindows
{
    /// <summary>
    /// Private and static, so one value is shared by every instance and unseen outside the class;
    /// it has no initializer here.
    /// </summary>
    private static string LOCAL_LEADERBOARD_SUFIX;
    public Text clanPrize1;
    public Text clanPrize2;
    public Text clanPrize3;
    public OnlineClanSeasonEndSO clanRewards;
    public Color colorActiveUser;
    public Color colorImpar;
    public Color colorPar;
    public bool comingFromClanWinow;
    public Text error;
    public GameObject errorContent;
    public Text expirationDateString;
    public RebornButton globalButton;
    public bool isCleaning;
    public bool isGettingLeaderBoard;
    public GameObject leaguePrizesComponent;
    public Image loading;
    public RebornButton localButton;
    /// <summary>
    /// An instance field, not a const, so its starting value of 50 can be changed per instance.
    /// </summary>
    public int PAGE_SIZE = 50;
    public Text previousButtonText;
    public GameObject previousLeagueComponent;
    public bool previousRankingVisible;
    public UIClanOverview row;
    public string userCountry;
    public RebornButton viewPreviousRankingButton;
}

public partial class GFFClanRankingWindows
{
    public Sprite buttonEnableSprite;
}

public partial class GFFClanRankingWindows
{
    public Sprite buttonDisableSprite;
    public RebornButton[] buttons;
    /// <summary>
    /// Starts empty rather than null on a new instance.
    /// </summary>
    public List<GameObject> garbage = new List<GameObject>();
    public GameObject leagueTimeComponent;
}
