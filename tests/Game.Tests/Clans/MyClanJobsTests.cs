using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of a player in a clan, typed from the clan hall against the service stand-in answering from the clan's
// answer files (stubs/GameSparks/Answers/clan): the player Nova masters Legio, with Crixus (a general) and Gannicus.
public class MyClanJobsTests
{
    const string Crixus = "crixus000000000000000002", Gannicus = "gannicus0000000000000003";

    /// <summary>The city of the clan's start, made once for this class's tests; each test closes what the one before left open.</summary>
    static CityManager clanCity;

    /// <summary>The copy of the clan's answer files that the service of clanCity answers from.</summary>
    static string answers;

    readonly List<string> told = new List<string>();

    /// <summary>
    /// A new player's city (NewPlayer) with a clan hall built, then the next start with the clan's answer files (a copy
    /// of the folder, named by GAME_ANSWERS_FOLDER while the program starts): the service knows the player's clan.
    /// </summary>
    void InTheClan()
    {
        if (clanCity == null || CityManager.Instance != clanCity)
        {
            NewPlayer.InTheCity();
            // The multiplayer button, which leads to the clan war's window, shows from the city's first level, its lessons played.
            Run("wait 3", "tap divisionChangeWindow/background", "wait 1");
            MultiplayerLessonsTests.Unlocked();
            Run("tap buildButton");
            List<string> entries = NewPlayer.Type("screen").Where(line => line.Contains("ConstructionInfo/buildName")).ToList();
            Run("tap ConstructionInfo/buildButton#" + (entries.FindIndex(line => line.EndsWith("\"Clan Hall\"")) + 1), "tap okButton", "wait 120", "tap ClanBuilding");
            Engine.NextStart();
            answers = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            NewPlayer.Answers("clan", answers);
            try { Program.Boot(_ => { }); }
            finally { Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", null); }
            // (The lessons' lost fight changed the division: its window shows first.)
            Run("wait 3", "tap divisionChangeWindow/background", "wait 1");
            clanCity = CityManager.Instance;
        }
        Listen();
        if (CityHud.Instance.clanWindow.IsOpened)
            Run("tap clanWindow/closeButton");
        if (CityHud.Instance.uiClanChat.IsOpen)
            Run("tap uiClanChat/closeButton");
        told.Clear();
    }

    void Listen()
    {
        Application.logMessageReceived += (message, trace, type) => { if (message.StartsWith("GameSparks request:")) told.Add(message); };
    }

    void Run(params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, _ => { });
    }

    static List<string> Shown(string _part)
    {
        // Each line's object by its name alone, with what it says.
        return NewPlayer.Type("screen").Where(line => line.Contains(_part))
            .Select(line => line.Substring(line.LastIndexOf('/', line.Contains(": \"") ? line.IndexOf(": \"") : line.Length - 1) + 1)).ToList();
    }

    [Fact]
    public void TheClanTabShowsTheClanTheServiceAnswersWithItsMembersRolesAndPower()
    {
        InTheClan();
        Run("tap ClanBuilding", "tap specialButton");
        Assert.Contains("GameSparks request: LogEventRequest GET_MY_TEAM <- GET_MY_TEAM.json", told);
        List<string> shown = Shown("ClanWindowMyClanContent/");
        Assert.Contains("clanName: \"Legio\"", shown);
        Assert.Contains("clanMembers: \"3 / 50\"", shown);
        // The members by fame: Crixus the general, Gannicus, the player the master.
        Assert.Equal(new[] { "playerName: \"1 . Crixus \"", "power: \"300\"", "roleText: \"General\"", "playerName: \"2 . Gannicus \"", "power: \"200\"",
            "roleText: \"Member\"", "playerName: \"3 . Nova \"", "power: \"100\"", "roleText: \"Master\"" },
            shown.Where(line => line.StartsWith("playerName") || line.StartsWith("power") || line.StartsWith("roleText")));
        Assert.Equal(ClanRole.ClanMaster, Clan.CurrentMember.role);
    }

    [Fact]
    public void TheMasterPromotesDemotesAndKicksAndLeavingHandsTheClanToTheGeneral()
    {
        InTheClan();
        Run("tap ClanBuilding", "tap specialButton");
        // The master's own row offers no kick and no promotion: only leaving.
        Run("tap clanMemberTemplate#3");
        Assert.Equal(new[] { "leaveButton" }, Shown("clanMemberTooltip/"));
        Run("tap clanMemberTemplate#2");
        Assert.Equal(new[] { "kickButton", "promoteButton", "viewCity" }, Shown("clanMemberTooltip/"));
        told.Clear();
        Run("tap promoteButton");
        Assert.Equal(new[] { "GameSparks request: LogEventRequest SET_CLAN_ROLE", "GameSparks request: LogEventRequest GET_MY_TEAM <- GET_MY_TEAM.json" }, told);
        told.Clear();
        Run("tap clanMemberTemplate#1", "tap demoteButton");
        Assert.Empty(told);
        Run("tap confirmationWindow/yesButton", "tap clanMemberTemplate#2", "tap kickButton", "tap confirmationWindow/yesButton");
        Assert.Equal(new[] { "GameSparks request: LogEventRequest SET_CLAN_ROLE", "GameSparks request: LogEventRequest GET_MY_TEAM <- GET_MY_TEAM.json",
            "GameSparks request: LogEventRequest KICK_FROM_CLAN", "GameSparks request: LogEventRequest GET_MY_TEAM <- GET_MY_TEAM.json" }, told);
        // The master leaving: the general, of the highest role, is the successor the service is asked to make master.
        Assert.Equal(Crixus, Clan.GetNextClanMasterID(Clan.Current));
        told.Clear();
        // The game asks its clan again after the leave: the service, as the user writes it then, knows none.
        Run("tap ClanWindowMyClanContent/leaveButton");
        File.Delete(Path.Combine(answers, "GET_MY_TEAM.json"));
        Run("tap confirmationWindow/yesButton");
        clanCity = null;
        Assert.Equal(new[] { "GameSparks request: LogEventRequest MIGRATE_CLAN_MASTER", "GameSparks request: LogEventRequest GET_MY_TEAM" }, told.Take(2));
        Assert.Contains("searchResultText: \"Clans you can join\"", Shown("clanWindow/mainContent/ClanWindowJoinContent/"));
        Assert.Contains("createButton", Shown("clanWindow/createButtonTab/"));
    }

    // The successor is the member of the most fame; a lone master has none (the clan is dropped).
    [Fact]
    public void TheSuccessorIsTheMemberOfTheMostFameAndALoneMasterHasNone()
    {
        Func<string, int, ClanMember> member = (id, fame) => new ClanMember(id, id, true, id == "master" ? ClanRole.ClanMaster : ClanRole.None, fame, 0, 0, 0, 0f, false);
        Clan clan = new Clan();
        clan.members.AddRange(new[] { member("master", 90), member(Gannicus, 25), member(Crixus, 40) });
        Assert.Equal(Crixus, Clan.GetNextClanMasterID(clan));
        clan.members.RemoveRange(1, 2);
        Assert.Null(Clan.GetNextClanMasterID(clan));
    }

    [Fact]
    public void TheChatShowsTheClansMessagesAndSendsOneButNotAnEmptyOne()
    {
        InTheClan();
        // The clan's messages are the service's list (ListTeamChatRequest), asked as the chat first opens.
        Run("tap chatButton");
        List<string> shown = Shown("uiClanChat/scrollRect/");
        Assert.Contains("message: \"Ave, Nova!\"", shown);
        Assert.Contains("progressText: \"0 / 5\"", shown);
        Run("tap sendButton");
        Assert.DoesNotContain(told, line => line.Contains("SendTeamChatMessageRequest"));
        Run("type chatInput Ave");
        Assert.Contains("GameSparks request: SendTeamChatMessageRequest", told);
        Assert.Equal("", CityHud.Instance.uiClanChat.chatInput.text);
        // The service passes the message to the team, the sender too: it comes into the list as the player's.
        shown = Shown("uiClanChat/scrollRect/");
        Assert.Equal(new[] { "message: \"Ave\"", "playerName: \"Nova\"" }, shown.Skip(shown.IndexOf("message: \"Ave\"")).Take(2));
    }

    // An orb request of a player no longer in the clan is deleted as the chat opens: the rows left are counted real.
    [Fact]
    public void TheChatDeletesTheOrbRequestOfAPlayerWhoLeftAndCountsTheMessagesLeft()
    {
        InTheClan();
        Engine.NextStart();
        NewPlayer.Answers("clan", Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName()), text => text.Replace("\"teamChatMessages\": [",
            "\"teamChatMessages\": [ { \"who\": \"Spartacus\", \"message\": \"#SYSTEM#ORB_REQUEST#spartacus000000000000004#Spartacus#null#0#5\", \"fromId\": \"spartacus000000000000004\", \"chatMessageId\": \"chat0\", \"id\": 0 },"));
        try { Program.Boot(_ => { }); }
        finally { Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", null); }
        Listen();
        Run("wait 3", "tap divisionChangeWindow/background", "wait 1", "tap chatButton");
        Assert.Contains("GameSparks request: LogEventRequest CLAN_CHAT_DELETE_MESSAGE", told);
        Assert.DoesNotContain("playerNameText: \"Spartacus\"", Shown("uiClanChat/scrollRect/"));
        UIClanChat chat = CityHud.Instance.uiClanChat;
        Assert.Equal(chat.ScrollerMessages.Count(message => message.Type == ClanMessage.MessageType.Dummy), chat.DummyMessageCount);
    }

    [Fact]
    public void OrbsDonatedByAMemberActivateABonusAndAnOrbRequestIsSent()
    {
        InTheClan();
        // The member's donation, pushed by the service at the sign-in, is in the storage.
        Run("tap ClanBuilding", "tap specialButton", "tap orbsButton");
        Assert.Contains("storage: \"20/100\"", Shown("ClanWindowOrbContent/storehouseBar/"));
        Run("tap CLAN_BLUE_ORB/activateButton");
        Assert.Equal(10, GFFResourcesManager.Instance.GetResource(ResourceTypes.CLAN_BLUE_ORB));
        Assert.Contains("bonusValue: \"+5%\"", Shown("ClanWindowOrbContent/CLAN_BLUE_ORB/"));
        Run("tap askClanButton", "type orbsRequestWindow/message Orbs", "tap orbsRequestWindow/sendButton");
        Assert.Contains("GameSparks request: LogEventRequest REQUEST_ORBS", told);
        // A member's request in the chat opens the donation panel, which asks what the player gave him so far.
        Run("tap clanWindow/closeButton", "tap chatButton", "tap orbRequest/donateButton");
        Assert.Contains("GameSparks request: LogEventRequest GET_MY_ORB_DONATIONS <- GET_MY_ORB_DONATIONS.json", told);
        Assert.Contains("orbsDonatedText: \"0/5\"", Shown("donatePanel/"));
    }

    [Fact]
    public void AMembersOrbRequestIsDonatedToWithThePlayersOrbsButNotWithOrbsHeHasNone()
    {
        InTheClan();
        // The game gives orbs as rewards; on a start in DeveloperScene its orbs' row gives five small blue ones.
        Engine.NextStart();
        NewPlayer.Answers("clan", Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName()));
        try { Program.Boot(_ => { }, "DeveloperScene"); }
        finally { Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", null); }
        Listen();
        Run("type \"orb BLUE SMALL/valueToAddInput\" 5", "tap \"orb BLUE SMALL/add\"", "tap toCity", "wait 5",
            // (The orbs' lesson greets the city, and the league's when the division changed.)
            "tap nextButton", "wait 1", "tap nextButton", "wait 1", "tap chatButton", "tap orbRequest/donateButton", "tap \"PINK SMALL/button\"");
        Assert.Contains("ErrorMessage: \"You have no orbs of this kind to give.\"", Shown("ErrorMessage"));
        Run("tap \"BLUE SMALL/button\"", "tap \"BLUE SMALL/button\"");
        Assert.Contains("orbsDonatedText: \"2/5\"", Shown("donatePanel/"));
        Run("tap donatePanel/donateButton");
        Assert.Contains("GameSparks request: LogEventRequest DONATE_ORBS <- DONATE_ORBS.json", told);
        // The answer's success closes the panel, the two orbs given.
        Assert.False(CityHud.Instance.uiClanChat.donatePanel.isOpen);
        Assert.Equal(3, OrbManager.Instance.GetOrbQuantity(OrbManager.OrbColor.BLUE, OrbManager.OrbSize.SMALL));
    }

    [Fact]
    public void ThePerksTabShowsThePerksOfTheClansLevelAndTheTrainingReadsTheActiveOne()
    {
        InTheClan();
        Run("tap ClanBuilding", "tap specialButton", "tap perksButton");
        List<string> shown = Shown("ClanWindowPerksContent/");
        Assert.Contains("m_trainingTimeReduction: \"5%\"", shown);
        Assert.Contains("m_autoHealing: \"0%\"", shown);
        Assert.Contains("m_unlockText: \"Unlocks at clan level 2\" (2 of them)", shown);
        Assert.True(PerksManager.instance.ThisPerkIsActive(PerkType.TRAINING_TIME));
        Assert.False(PerksManager.instance.ThisPerkIsActive(PerkType.HEALING));
    }

    [Fact]
    public void TheMasterStartsAClanWarsSearchThatFindsNoClanAndTheWindowOffersTheStartAgain()
    {
        InTheClan();
        Run("tap multiplayerButton", "tap goToClanWarSceneButton");
        Assert.Contains("startWarButton", Shown("clanWarInfoWindow/seachStateSection/"));
        Run("tap startWarButton");
        Assert.Contains("GameSparks request: LogEventRequest CLAN_WARS_FIND_A_MATCH <- CLAN_WARS_FIND_A_MATCH.json", told);
        Assert.Equal(ClanWarState.None, ClanWarsManager.Instance.ClanWarState);
        Assert.Contains("startWarButton", Shown("clanWarInfoWindow/seachStateSection/"));
        Run("tap clanWarInfoWindow/closeButton", "tap multiplayerEventsWindow/closeButton");
    }

    [Fact]
    public void AClanAtWarOpensTheWarsMapWithItsCapturePointsAndAPointsWindow()
    {
        InTheClan();
        // The next start with the war's answers over the clan's: the clan at war, the war begun two hours ago.
        Engine.NextStart();
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        NewPlayer.Answers("clan", folder);
        long started = (long)(DateTime.UtcNow.AddHours(-2) - new DateTime(1970, 1, 1)).TotalMilliseconds;
        NewPlayer.Answers("clan-wars", folder, text => System.Text.RegularExpressions.Regex.Replace(text, "\"warStartedAt\": [0-9]+", "\"warStartedAt\": " + started));
        try { Program.Boot(_ => { }); }
        finally { Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", null); }
        Application.logMessageReceived += (message, trace, type) => { if (message.StartsWith("GameSparks request:") || message.Contains("Exception")) told.Add(message); };
        Run("wait 3", "tap divisionChangeWindow/background", "wait 1", "tap multiplayerButton", "tap goToClanWarSceneButton");
        Assert.Equal(ClanWarState.InWar, ClanWarsManager.Instance.ClanWarState);
        Assert.Contains("GameSparks request: LogEventRequest CLAN_WARS_GET_DETAILS <- CLAN_WARS_GET_DETAILS.json", told);
        Assert.Equal(new[] { "myTeamName: \"Legio\"", "myTeamScore: \"30\"", "enemyName: \"Roma\"", "enemyScore: \"10\"" },
            Shown("ClanWarsHud/score/").Where(line => line.StartsWith("myTeamName") || line.StartsWith("myTeamScore") || line.StartsWith("enemyName:") || line.StartsWith("enemyScore")).OrderBy(line => line.StartsWith("enemy")));
        // The first point is the clan's (score 20 past the dead zone), the last the enemy's.
        Assert.Equal(new[] { "MYTEAM", "NONE", "ENEMY" }, ClanWarsManager.Instance.ClanWarGraph.clanWarsCapturePoints.Select(point => point.Owner.ToString()));
        // The war's ranking (the info window's points button): a row an attacker of the answer, by score.
        Run("tap infoButton", "tap viewClansPointButton");
        Assert.Contains("GameSparks request: LogEventRequest CLAN_WARS_GET_PARTICIPATION_DETAILS <- CLAN_WARS_GET_PARTICIPATION_DETAILS.json", told);
        Assert.Equal(new[] { "playerName: \"Crixus\"", "score: \"12\"", "playerName: \"Nova\"", "score: \"3\"" },
            Shown("clanWarRanking/myTeamRanking/").Where(line => line.StartsWith("playerName") || line.StartsWith("score")));
        // The enemy's point 2 is not next to the clan's: no attack.
        Run("tap clanWarRanking/closeButton", "tap clanWarsInfoWindow/closeButton", "tap \"CapturePoint 2\"", "tap playButton");
        Assert.Contains("ErrorMessage: \"Attack an arena next to one your clan holds.\"", Shown("ErrorMessage"));
        Run("tap capturePointWindow/closeButton", "tap \"CapturePoint 1\"");
        Assert.Contains("GameSparks request: LogEventRequest CLAN_WARS_GET_ARENA_DETAILS <- CLAN_WARS_GET_ARENA_DETAILS.json", told);
        List<string> shown = Shown("capturePointWindow/");
        Assert.Contains("titleText: \"Arena 2\"", shown);
        Assert.Contains("rewardQuatity: \"100\"", shown);
        // Point 1's attack: its combat, the gladiator placed and the fight played, and its result sent.
        Run("tap playButton", "wait 5");
        Assert.Contains("GameSparks request: LogEventRequest CLAN_WARS_ATTACK_STARTED", told);
        Assert.Contains("eventName: \"Clan war\"", Shown("NewCombatHud/eventName"));
        Assert.DoesNotContain(told, line => line.Contains("Exception"));
        Run("tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap toCombatButton", "wait 120");
        Assert.Contains("GameSparks request: LogEventRequest CLAN_WARS_POST_ATTACK_RESULT", told);
        Run("tap skipBtn", "wait 5");
        // The next start, the answer's war begun 30 hours ago: not the saved one, so the last war is read from the
        // history (CLAN_WARS_GET_MATCH_HISTORY), the war's window offers it and its ranking lists its attackers.
        Engine.NextStart();
        started = (long)(DateTime.UtcNow.AddHours(-30) - new DateTime(1970, 1, 1)).TotalMilliseconds;
        NewPlayer.Answers("clan-wars", folder, text => System.Text.RegularExpressions.Regex.Replace(text, "\"warStartedAt\": [0-9]+", "\"warStartedAt\": " + started));
        try { Program.Boot(_ => { }); }
        finally { Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", null); }
        Application.logMessageReceived += (message, trace, type) => { if (message.StartsWith("GameSparks request:")) told.Add(message); };
        Run("wait 3", "tap nextButton", "wait 1", "tap multiplayerButton", "tap goToClanWarSceneButton", "tap viewLastWarInfoButton");
        Assert.Contains("resultText: \"Victory\"", Shown("pastClanWarInfoWindow/lastWarInfo/"));
        Run("tap lastWarRanking");
        Assert.Contains("GameSparks request: LogEventRequest CLAN_WARS_GET_MATCH_HISTORY <- CLAN_WARS_GET_MATCH_HISTORY.json", told);
        Assert.Equal(new[] { "clanName: \"Legio\"", "playerName: \"Crixus\"", "score: \"12\"", "playerName: \"Nova\"", "score: \"3\"" },
            Shown("pastClanWarRanking/").Where(line => line.StartsWith("clanName") || line.StartsWith("playerName") || line.StartsWith("score")));
    }
}
