using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The PvP and events jobs' objects, as the scenes and prefabs hold them: on the Splash scene, the multiplayer
// manager prefab and the league asset (src/Resources/Matches/OnlineMatches) the game's managers point at; in the
// city HUD prefab, the multiplayer button, the multiplayer events' windows with their cards, modules and rows, the
// results, division, ranking and ongoing-match windows. Art is blank.
public static partial class Scenes
{
    const string LeaguePath = "Matches/OnlineMatches/LeagueEvent";

    /// <summary>The Splash scene's multiplayer prefabs and the league they read.</summary>
    static void PvpPrefabs(GameFSM _game)
    {
        LeagueEvent league = Resources.Load<LeagueEvent>(LeaguePath);
        _game.GetComponent<DoNewVersionOperations>().newLeagueEvent = league;
        _game.prefabs.matchsFactory.leagueEvent = league;
        // An opponent made up when the service finds none stands on the arena's safe cells.
        _game.prefabs.matchsFactory.trapPresetWithNoTraps = Resources.Load<ScenarioTrapPreset>("Matches/OnlineMatches/SafeCells");

        // The weekly tournament's manager: its rating steps (the Elo is off) and its prizes by rank.
        MultiplayerManager multiplayer = EngineLoop.CreatePrefab("MultiplayerManager").AddComponent<MultiplayerManager>();
        SetField(multiplayer, "m_eloConfiguration", new EloConfiguration { m_eloDifficultyCurve = new AnimationCurve() });
        SetField(multiplayer, "m_minPointsToWinPrize", 100);
        SetField(multiplayer, "m_rewards", new[] { new MultiplayerPrize { m_goldTokens = 3, m_hardCoins = 50 }, new MultiplayerPrize { m_silverTokens = 3, m_hardCoins = 20 } });
        _game.prefabs.m_multiplayerManagerPrefab = multiplayer;
        // No clan war has ended that the city should tell of (its windows at the city's start check it).
        _game.prefabs.clanWarsManager.endClanWarNotificated = true;
    }

    /// <summary>The City scene's league, which the city checks the player's division against.</summary>
    static void PvpCity(CityManager _city)
    {
        _city.leagueEvent = Resources.Load<LeagueEvent>(LeaguePath);
        // The multiplayer's lessons, stages of the city's tutorial: the city's first level unlocks the multiplayer button and
        // leads to the league's defence; the defence set leads to a fight; its result, the defence's results and a league
        // changed are told.
        MultiplayerCity1Tutorial unlock = ScriptableObject.CreateInstance<MultiplayerCity1Tutorial>();
        unlock.cityLvlForTutorial = 1;
        unlock.dialogs = Dialogs("MULTIPLAYER_CITY1_TUTORIAL_UNLOCKED", "MULTIPLAYER_CITY1_TUTORIAL_DEFENCE");
        MultiplayerCity2Tutorial fight = ScriptableObject.CreateInstance<MultiplayerCity2Tutorial>();
        fight.multiplayerCity1Tutorial = unlock;
        fight.dialogs = Dialogs("MULTIPLAYER_CITY2_TUTORIAL_READY", "MULTIPLAYER_CITY2_TUTORIAL_FIGHT");
        MultiplayerCity3Tutorial result = ScriptableObject.CreateInstance<MultiplayerCity3Tutorial>();
        result.dialogs = Dialogs("MULTIPLAYER_CITY3_TUTORIAL_WON", "MULTIPLAYER_CITY3_TUTORIAL_LOST");
        MultiplayerCity4Tutorial defence = ScriptableObject.CreateInstance<MultiplayerCity4Tutorial>();
        defence.dialogs = Dialogs("MULTIPLAYER_CITY4_TUTORIAL");
        MultiplayerCity5Tutorial league = ScriptableObject.CreateInstance<MultiplayerCity5Tutorial>();
        league.dialogs = Dialogs("MULTIPLAYER_CITY5_TUTORIAL");
        Object.FindObjectOfType<Tutorial>().stages.AddRange(new TutorialConsumableStage[] { unlock, fight, result, defence, league });
    }

    /// <summary>The lesson of a multiplayer event's defence set-up, a stage of the arena's tutorial: its text while the gladiators are placed.</summary>
    static TutorialConsumableStage PvpArenaLesson(NewCombatHud _hud)
    {
        MultiplayerCombatTutorial lesson = ScriptableObject.CreateInstance<MultiplayerCombatTutorial>();
        lesson.combatHud = _hud;
        lesson.dialogs = Texts("MULTIPLAYER_COMBAT_TUTORIAL_PLACE");
        return lesson;
    }

    /// <summary>The city HUD's multiplayer button and the windows the PvP jobs open.</summary>
    static void PvpHud(CityHud _hud)
    {
        // The multiplayer button opens the events while the online services are ready.
        RebornButton multiplayer = _hud.multiplayerButton;
        multiplayer.Button.targetGraphic = multiplayer.gameObject.AddComponent<Image>();
        InteligentMultiplayerButton online = multiplayer.gameObject.AddComponent<InteligentMultiplayerButton>();
        SetField(online, "mpButton", multiplayer);
        Art(online);
        multiplayer.gameObject.SetActive(true);

        // The events window: a card for each event (the league's shows the weekly tournament), copied in its list.
        MultiplayerEventsWindow events = _hud.multiplayerEventsWindow;
        Object.DestroyImmediate(events.defaultEventInfoTemplate.gameObject);
        events.defaultEventInfoTemplate = EventCard<MultiplayerEventInfo>(events.transform);
        MultiplayerEventInfoWithDifficulty league = EventCard<MultiplayerEventInfoWithDifficulty>(events.transform);
        SetField(league, "m_leagueEvent", _hud.leagueEvent);
        events.customMultiplayerEventInfoPrefabs = new[] { new MultiplayerEventsWindow.MultiplayerEventsInfoPrefabs { eventType = _hud.leagueEvent.name, infoPrefab = league } };

        // The tournament's info, told in one text.
        ArtDeep(_hud.multiplayerInfoWindow, 1);
        Label(Mark(_hud.multiplayerInfoWindow, "info").gameObject.AddComponent<Text>().gameObject, "MULTIPLAYER_INFO");
        EventDetails(_hud.multiplayerEventsDetailWindow, _hud.leagueEvent);
        Ranking(_hud.rankingWindow);

        // The results of the matches others played against the player's defence: a row each, copied in the list.
        MultiplayerResultsWindow results = _hud.multiplayerResultsWindow;
        ArtDeep(results, 2);
        results.multiplayerResultInfoTemplate.transform.SetParent(results.scroll.transform);
        // A row's cards of the opponent's fighters, as many as a team fields.
        MultiplayerResultInfo resultRow = results.multiplayerResultInfoTemplate;
        resultRow.enemyInfos = Enumerable.Range(0, 5).Select(i => Part<MultiplayerResultEnemyInfo>(resultRow, "enemy" + i)).ToArray();
        foreach (MultiplayerResultEnemyInfo card in resultRow.enemyInfos)
            Frame(card.thumbnail);
        Label(Mark(results.noResultsError.transform, "label").gameObject.AddComponent<Text>().gameObject, "MULTIPLAYER_NO_RESULTS");
        // The warning, back in the city, that the last fight was left before its end: a text and its close button.
        ArtDeep(_hud.onGoingMatchWarningWindow, 1);
        Label(Mark(_hud.onGoingMatchWarningWindow, "message").gameObject.AddComponent<Text>().gameObject, "ONGOING_MATCH_WARNING");

        // The division change: its medal, titles and the prompt to touch on.
        DivisionChangeWindow division = _hud.divisionChangeWindow;
        ArtDeep(division, 2);
        division.leagueEvent = _hud.leagueEvent;
        Label(Mark(division.touchToClaim, "label").gameObject.AddComponent<Text>().gameObject, "TOUCH_TO_CONTINUE");

        foreach (MonoBehaviour window in new MonoBehaviour[] { events, _hud.multiplayerInfoWindow, _hud.multiplayerEventsDetailWindow, _hud.rankingWindow, results, division, _hud.onGoingMatchWarningWindow })
        {
            Localized(window);
            window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
            window.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The event details window: the modules each kind of event shows, prefabs of their own placed at the window's
    /// anchors (the league's: its description, the defence team, the ranking and the divisions; another event's: its
    /// description, the defence team, its combats so far and the ranking).
    /// </summary>
    static void EventDetails(MultiplayerEventDetailWindow _window, LeagueEvent _league)
    {
        ArtDeep(_window, 1);
        _window.leagueEvent = _league;
        Transform[] anchors = Enumerable.Range(0, 4).Select(i => Mark(_window, "anchor" + i)).ToArray();
        MultiplayerEventDetailWindowModuleBase[] common = { Module<MultiplayerEventDetailWindowDescriptionModule>(), TeamModule() };
        _window.layouts = new[]
        {
            new MultiplayerEventDetailWindow.MultiplayerEventsLayouts { multiplayerEvent = typeof(LeagueEvent).ToString(), anchors = anchors,
                multiplayerLayoutModule = common.Concat(new MultiplayerEventDetailWindowModuleBase[] { RankingModule(), DivisionsModule(_league) }).ToArray() },
            new MultiplayerEventDetailWindow.MultiplayerEventsLayouts { multiplayerEvent = typeof(ScoredEvent).ToString(), anchors = anchors,
                multiplayerLayoutModule = common.Concat(new MultiplayerEventDetailWindowModuleBase[] { CombatsModule(), RankingModule() }).ToArray() },
        };
    }

    static T Module<T>() where T : MultiplayerEventDetailWindowModuleBase
    {
        T module = EngineLoop.CreatePrefab(typeof(T).Name).AddComponent<T>();
        module.gameObject.AddComponent<RectTransform>();
        ArtDeep(module, 2);
        Widgets(module);
        Localized(module);
        return module;
    }

    /// <summary>A UI part of _parent holding a T, with its art.</summary>
    static T UIPart<T>(Component _parent, string _name) where T : MonoBehaviour
    {
        T part = Widget<T>(_parent, _name);
        ArtDeep(part, 2);
        return part;
    }

    /// <summary>The texts under _root that show a localized key, as their prefab marks them.</summary>
    static void Localized(Component _root)
    {
        foreach (RebornText text in _root.GetComponentsInChildren<RebornText>(true))
            SetField(text, "customLocalization", true);
    }

    /// <summary>The defence team's module: a card for each of three fighters, adding up the team's power.</summary>
    static MultiplayerEventDetailWindowModuleBase TeamModule()
    {
        MultiplayerEventDetailWindowCurrentTeamModule team = Module<MultiplayerEventDetailWindowCurrentTeamModule>();
        team.referenceStats = (FighterStatsMonobehaviourWrapper)Get(GameFSM.Instance.prefabs.matchsFactory, "exampleFighterStats");
        team.fightersInfo = Enumerable.Range(0, 3).Select(i =>
        {
            MultiplayerEventDetailWindowFighterInfo fighter = UIPart<MultiplayerEventDetailWindowFighterInfo>(team, "fighter" + i);
            fighter.totalPower = team.totalPower;
            return fighter;
        }).ToArray();
        Widgets(team);
        return team;
    }

    /// <summary>The event's combats so far: its counts and a bar with a segment for each combat, coloured once played.</summary>
    static MultiplayerEventDetailWindowModuleBase CombatsModule()
    {
        MultiplayerEventDetailWindowSpecialEventModule combats = Module<MultiplayerEventDetailWindowSpecialEventModule>();
        combats.bar.template.AddComponent<Image>();
        return combats;
    }

    static MultiplayerEventDetailWindowModuleBase RankingModule()
    {
        MultiplayerEventDetailWindowRankingModule ranking = Module<MultiplayerEventDetailWindowRankingModule>();
        ranking.useDinamicShield = true;
        return ranking;
    }

    /// <summary>The divisions' module: a division's medal and the fame to reach it, a row each.</summary>
    static MultiplayerEventDetailWindowModuleBase DivisionsModule(LeagueEvent _league)
    {
        MultiplayerEventDetailWindowDivisionsModule divisions = Module<MultiplayerEventDetailWindowDivisionsModule>();
        divisions.divisions = _league.divisions.Select((info, i) => UIPart<MultiplayerEventDetailWindowDivision>(divisions, "division" + i)).ToArray();
        divisions.divisionsBackground = divisions.divisions.Select(row => row.gameObject.AddComponent<Image>()).ToArray();
        foreach (MultiplayerEventDetailWindowDivision row in divisions.divisions)
            Art(row.logo);
        return divisions;
    }

    /// <summary>The ranking window: its tabs (world, country, friends), each an image, the row it copies and its messages.</summary>
    static void Ranking(GFFRankingWindow _window)
    {
        ArtDeep(_window, 2);
        _window.buttons = new[] { _window.globalButton, _window.localButton, _window.socialButton };
        foreach (RebornButton tab in _window.buttons)
            tab.Button.targetGraphic = tab.gameObject.AddComponent<Image>();
        _window.numberOfUsersInLeaderBoards = 50;
        Label(Mark(_window.errorContent.transform, "label").gameObject.AddComponent<Text>().gameObject, "RANKING_NO_ENTRIES");
        _window.row.transform.SetParent(Mark(_window, "rows"));
        // A row's options (visit the player's city, see the clan) show as it is touched.
        Art(_window.row.optionsTooltip, 1);
        _window.row.optionsTooltip.gameObject.SetActive(false);
    }

    /// <summary>
    /// An event's card, hidden in the events window's list: its buttons (the poster a button too), the entry's cost
    /// in a box; the league's card also its tournament rows, prizes and the buttons its prefab wires (the tournament's
    /// info, ranking and claim).
    /// </summary>
    static T EventCard<T>(Transform _list) where T : MultiplayerEventInfo
    {
        // Made asleep: a card wakes (its buttons listened to) only as the window's copy, once its parts are made.
        GameObject made = new GameObject(typeof(T).Name, typeof(RectTransform));
        made.SetActive(false);
        T card = made.AddComponent<T>();
        card.transform.SetParent(_list, false);
        ArtDeep(card, 2);
        // The poster's material takes the event's poster as its colour texture.
        card.eventPoster.material = new Material(Shader.Find("UI/Default"));
        card.eventPoster.gameObject.AddComponent<RebornButton>();
        GFFMultiResourceButton cost = card.enterCombatButton;
        cost.resourceIconPairs = new[] { Part<GFFResourceIconPair>(Part<Image>(cost, "costs"), "cost") };
        cost.buyButton.Button.targetGraphic = cost.buyButton.gameObject.AddComponent<Image>();
        cost.time.transform.SetParent(Part<Image>(cost, "timeBox").transform);
        if (card is MultiplayerEventInfoWithDifficulty league)
        {
            GameObject row = (GameObject)Get(league, "m_rowTemplate");
            row.transform.SetParent(((GameObject)Get(league, "m_rowsRoot")).transform);
            ArtDeep(row.AddComponent<MultiplayerRow>(), 2);
            SetField(row.GetComponent<MultiplayerRow>(), "m_rewards", new MultiplayerRewardRow[0]);
            SetField(league, "m_rewards", new[] { Part<MultiplayerRewardRow>(league, "reward"), Part<MultiplayerRewardRow>(league, "reward") });
            Call(Button(league, "tournamentInfoButton"), league, "OnInfoButton");
            Call(Button(league, "rankingButton"), league, "OnRankingButtonClicked");
            Call(Button(league, "claimButton"), league, "OnClaimButtonClicked");
        }
        card.gameObject.SetActive(false);
        return card;
    }

    /// <summary>
    /// An arena's placements for a multiplayer event, as its HUD holds them: the defence's set-up and the match
    /// against an opponent each list the player's fighters on cards in a scroll view, with the class counters in
    /// their panel (as the campaign's placement does).
    /// </summary>
    static void PvpArena(NewCombatHud _hud)
    {
        _hud.leagueEvent = Resources.Load<LeagueEvent>(LeaguePath);
        // The opponent's chest tells the quality of its loot.
        Mark(_hud.multiplayerState.chestReward.transform, "quality").gameObject.AddComponent<Text>();
        _hud.multiplayerState.nextButtonLimitReached.gameObject.SetActive(false);
        _hud.multiplayerState.difficultybar.gameObject.AddComponent<Slider>();
        Art(_hud.multiplayerState.difficultybar, 1);
        foreach (NewCombatHud.BasePlaceFightersState place in new NewCombatHud.BasePlaceFightersState[] { _hud.multiplayerEventConfigState, _hud.multiplayerState })
        {
            place.firstTime = true;
            CombatFighterInfo card = place.referenceFighterInfo;
            foreach (MonoBehaviour part in card.GetComponentsInChildren<MonoBehaviour>(true).Where(part => part != card))
                Art(part, 1);
            card.fighterThumbnail.gameObject.AddComponent<ScrollAutoHideElement>();
            Transform scroll = new GameObject("scroll", typeof(RectTransform)).transform;
            scroll.SetParent(_hud.fightersInfoPanel.transform);
            scroll.gameObject.AddComponent<ScrollRect>().content = place.scrollContent;
            place.scrollContent.SetParent(scroll);
            card.transform.SetParent(place.scrollContent);
            place.referenceFighterCounter.transform.SetParent(place.fighterCountersParent.transform);
            place.generalFighterCounter.transform.SetParent(place.fighterCountersParent.transform);
        }
    }

    static object Get(object _target, string _field)
    {
        return _target.GetType().GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(_target);
    }
}
