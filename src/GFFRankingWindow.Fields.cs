/*
 * Fields of the partial GFFRankingWindow class, declared in three partial blocks merged into one
 * type: tab buttons with enabled and disabled sprites, error and loading objects, a row, two busy
 * flags, event names, a leaderboard user count and the user's entry from a GameSparks leaderboard
 * response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFRankingWindow
{
    public Text error;
    public GameObject errorContent;
    public GameObject facebookContent;
    public GameObject friendsCommingSoon;
    public RebornButton globalButton;
    public bool isCleaning;
    public bool isGettingLeaderBoard;
    public Image loading;
    public RebornButton localButton;
    public string multiplayerEventLocalName;
    public string multiplayerEventName;
    public long numberOfUsersInLeaderBoards;
    public Sprite rankingRowScoreImage;
    public RebornButton socialButton;
    public string userCountry;
    public GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData userData;
}

public partial class GFFRankingWindow
{
    public Sprite buttonEnableSprite;
}

public partial class GFFRankingWindow
{
    public Sprite buttonDisableSprite;
    public RebornButton[] buttons;
    public RebornButton facebookSignIn;
    /// <summary>
    /// Starts as an empty list rather than null, so objects can be added to it without creating it
    /// first.
    /// </summary>
    public List<GameObject> garbage = new List<GameObject>();
    public GFFRankingRow row;
}
