using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The clan jobs as the player plays them: typed touches from the clan hall, built in the city, against the service
// stand-in, which keeps no clans: its plain answers are the clan server's.
public class ClanJobsTests
{
    /// <summary>
    /// The city with its clan hall, made once for this class's tests (its touches take a while): each test finds it as
    /// the one before left it, and closes what that one left open.
    /// </summary>
    static CityManager clanHallCity;

    readonly List<string> told = new List<string>();

    /// <summary>
    /// A new player's city (NewPlayer) past the multiplayer's lessons, then a clan hall built from the build window, paid, waited out and selected; the
    /// service stand-in's requests are told with what the commands print.
    /// </summary>
    void AtTheClanHall()
    {
        if (clanHallCity == null || CityManager.Instance != clanHallCity)
        {
            NewPlayer.InTheCity();
            // The multiplayer button, which leads to the clan war's card, shows from the city's first level, its lessons played.
            Run("wait 3", "tap divisionChangeWindow/background", "wait 1");
            MultiplayerLessonsTests.Unlocked();
            Run("tap buildButton");
            // The hall's entry in the build window's list, as the screen names it.
            List<string> entries = NewPlayer.Type("screen").Where(line => line.Contains("ConstructionInfo/buildName")).ToList();
            int gold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD);
            Run("tap ConstructionInfo/buildButton#" + (entries.FindIndex(line => line.EndsWith("\"Clan Hall\"")) + 1), "tap okButton");
            Assert.Equal(gold - 150, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
            Run("wait 120", "tap ClanBuilding");
            clanHallCity = CityManager.Instance;
        }
        Application.logMessageReceived += (message, trace, type) => { if (message.StartsWith("GameSparks request:")) told.Add(message); };
        foreach (GFFWindow window in new GFFWindow[] { CityHud.Instance.clanWindow, CityHud.Instance.clanRankingWindow, CityHud.Instance.multiplayerEventsWindow })
            if (window.IsOpened)
                Run("tap " + window.name.Replace("(Clone)", "") + "/closeButton");
        if (CityHud.Instance.uiClanChat.IsOpen)
            Run("tap uiClanChat/closeButton");
        if (!NewPlayer.Type("screen").Any(line => line.EndsWith("/specialButton")))
            Run("tap ClanBuilding");
        told.Clear();
    }

    void Run(params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, told.Add);
    }

    /// <summary>A line of `screen` telling _kind ("touch" or "text") of the HUD's object whose path ends in _end.</summary>
    static bool Shows(string _line, string _kind, string _end)
    {
        return _line.StartsWith("  " + _kind + " ") && _line.Contains("CityHud/") && _line.EndsWith("/" + _end);
    }

    [Fact]
    public void TheClanHallsWindowListsTheClansTheServiceAnswersAndSearchesOneById()
    {
        AtTheClanHall();
        Run("tap specialButton");
        Assert.Contains("GameSparks request: LogEventRequest GET_CLAN_LIST", told);
        List<string> shown = NewPlayer.Type("screen");
        Assert.Contains(shown, line => Shows(line, "text", "clanWindow/mainContent/ClanWindowJoinContent/searchResultText: \"Clans you can join\""));
        Assert.DoesNotContain(shown, line => line.Contains("ClanWindowJoinClanTemplate"));
        // With no clan, the window offers no tab of one: my clan and its perks are hidden.
        Assert.Contains(shown, line => Shows(line, "touch", "clanWindow/createButtonTab/createButton"));
        Assert.DoesNotContain(shown, line => line.Contains("myClanButton") || line.Contains("perksButton"));

        // A '#' searches a clan by its id: the service knows none, and the list stays empty.
        Run("type searchInput #nosuchclan", "tap searchButton");
        Assert.Contains("GameSparks request: GetTeamRequest", told);
        shown = NewPlayer.Type("screen");
        Assert.Contains(shown, line => Shows(line, "text", "clanWindow/mainContent/ClanWindowJoinContent/searchResultText: \"Clans named #nosuchclan\""));
        Assert.DoesNotContain(shown, line => line.Contains("ClanWindowJoinClanTemplate"));
    }

    [Fact]
    public void AClanIsCreatedWithTheBannerItsEditorMadeAndTheGameKeepsNoClanFromThePlainAnswer()
    {
        AtTheClanHall();
        Run("tap specialButton", "tap createButton", "type nameInput Legio", "tap createClanButton");
        // With no description yet the create button takes no touch, and nothing is sent.
        Assert.Contains(NewPlayer.Type("screen"), line => Shows(line, "text", "clanWindow/mainContent/ClanWindowCreateContent/nameInput: \"Legio\""));
        Assert.DoesNotContain(NewPlayer.Type("screen"), line => line.Contains("createClanButton"));
        Assert.DoesNotContain("GameSparks request: CreateTeamRequest", told);

        UIClanBanner flag = UnityEngine.Object.FindObjectOfType<ClanWindowCreateContent>().GetComponentInChildren<UIClanBanner>();
        ClanBanner before = new ClanBanner(flag.BannerBase64);
        Run("type descriptionInput Strong", "tap editFlagButton", "tap shape/nextColor", "tap patternMainColor/previousColor", "tap saveChangesButton");
        ClanBanner after = new ClanBanner(flag.BannerBase64);
        Assert.Equal(before.shape + 1, after.shape);
        Assert.Equal((before.patternSwatch1 + 7) % 8, after.patternSwatch1);
        Assert.Equal(before.icon, after.icon);

        Run("tap createClanButton");
        Assert.Equal(new[] { "GameSparks request: CreateTeamRequest", "GameSparks request: LogEventRequest GET_MY_TEAM" },
            told.Where(line => line.StartsWith("GameSparks request:")).SkipWhile(line => !line.Contains("CreateTeamRequest")).Take(2));
        // The service made no team: the game keeps no clan and stays on the create form.
        Assert.Null(Clan.Current);
        Assert.Contains(NewPlayer.Type("screen"), line => Shows(line, "touch", "clanWindow/mainContent/ClanWindowCreateContent/createClanButton"));
    }

    [Fact]
    public void TheChatOpensFromItsButtonAndSendsNothingWithoutAClan()
    {
        AtTheClanHall();
        Run("tap chatButton", "type chatInput Ave", "tap sendButton");
        Assert.DoesNotContain(told, line => line.Contains("SendTeamChatMessageRequest") || line.Contains("ListTeamChatRequest"));
        Assert.Contains(NewPlayer.Type("screen"), line => Shows(line, "text", "chatHud/uiClanChat/chatInput: \"Ave\""));
        Run("tap uiClanChat/closeButton");
        Assert.DoesNotContain(NewPlayer.Type("screen"), line => line.Contains("uiClanChat"));
    }

    [Fact]
    public void TheOrbsTabShowsEachBonusBarAndActivatesNoneWithoutOrbs()
    {
        AtTheClanHall();
        Run("tap specialButton", "tap orbsButton", "tap CLAN_BLUE_ORB/activateButton");
        List<string> shown = NewPlayer.Type("screen");
        Assert.Contains(shown, line => Shows(line, "text", "clanWindow/mainContent/ClanWindowOrbContent/storehouseBar/storage: \"0/100\""));
        foreach (string orb in new[] { "BLUE", "GREEN", "ORANGE", "PINK" })
            Assert.Contains(shown, line => Shows(line, "text", "clanWindow/mainContent/ClanWindowOrbContent/CLAN_" + orb + "_ORB/quantity: \"0/10\""));
        // No orbs: no bonus is activated, and no clan to ask for them.
        Assert.DoesNotContain(shown, line => line.Contains("activateButton") || line.Contains("askClanButton"));
        Assert.Empty(GameFSM.gameData.clanDonationsBonuses);
    }

    // A banner is nine bytes, one a part, carried as Base64; no string is no banner.
    [Fact]
    public void ABannerReadsBackFromItsBase64AndNoneIsEmpty()
    {
        var banner = new ClanBanner { shape = 1, pattern = 2, icon = 3, frame = 4, patternSwatch1 = 5, patternSwatch2 = 6, trimSwatch = 7, iconSwatch1 = 0, iconSwatch2 = 255 };
        ClanBanner read = new ClanBanner(banner.ToBase64());
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 0, 255 }, new[] { read.shape, read.pattern, read.icon, read.frame, read.patternSwatch1, read.patternSwatch2, read.trimSwatch, read.iconSwatch1, read.iconSwatch2 });
        Assert.False(read.isEmpty);
        Assert.Equal(string.Empty, new ClanBanner(string.Empty).ToBase64());
    }

    [Fact]
    public void TheClanRankingOpensFromTheClanWarCardAndShowsTheBoardTheServiceAnswers()
    {
        AtTheClanHall();
        Run("tap multiplayerButton", "tap MultiplayerEventClanWarInfo/rankingButton");
        Assert.Contains("GameSparks request: LeaderboardDataRequest", told);
        List<string> shown = NewPlayer.Type("screen");
        Assert.Contains(shown, line => Shows(line, "touch", "clanRankingWindow/closeButton"));
        // An empty board: no clan's row, and no last season to look back on.
        Assert.DoesNotContain(shown, line => line.Contains("clanRankingWindow/row") || line.Contains("viewPreviousRankingButton"));
    }

    [Fact]
    public void TheClanWarsNeedAClanTheCitysWarButtonStaysHiddenAndTheWarCardSaysSo()
    {
        AtTheClanHall();
        Assert.DoesNotContain(NewPlayer.Type("screen"), line => line.Contains("clanWarsButton"));
        Run("tap multiplayerButton");
        Assert.Contains(NewPlayer.Type("screen"), line => Shows(line, "text", "multiplayerEventsWindow/MultiplayerEventClanWarInfo/goToClanWarsButtonText: \"See the clan wars\""));
        Run("tap goToClanWarSceneButton");
        Assert.Contains(NewPlayer.Type("screen"), line => Shows(line, "text", "ErrorMessage: \"Join a clan to fight in the clan wars.\""));
        Assert.Equal("City", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
