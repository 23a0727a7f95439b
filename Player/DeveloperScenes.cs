using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The developer tools' scenes, as the Unity editor plays them: the DeveloperScene (the developer menu, its windows and
// panels, the admin menus) and the UsersMaintenanceScene (the users maintenance menus), each beside the GameFSM object
// the Splash scene holds. A button calls what the scene file's listener names; art is blank.
public static partial class Scenes
{
    static partial void DeveloperTools(string _scene)
    {
        if (_scene == "DeveloperScene")
            DeveloperScene();
        else
            UsersMaintenanceScene();
    }

    /// <summary>
    /// The users maintenance scene: the login as a user (MaintenanceV2: a user's id and its start button, the server
    /// and write switches), the ban menu and the messaging menu, beside the GameFSM object.
    /// </summary>
    static void UsersMaintenanceScene()
    {
        Splash();
        GameObject root = new GameObject("UsersMaintenance");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        MaintenanceV2 login = Mark(root.AddComponent<UsersMaintenanceLoginMenu>(), "login").gameObject.AddComponent<MaintenanceV2>();
        login.gameObject.AddComponent<CanvasGroup>();
        Art(login);
        login.startButton.onClick.AddListener(login.OnStartButton);
        login.lastUserButton.onClick.AddListener(login.OnLastUserButton);
        login.previewToggle.onValueChanged.AddListener(login.OnTogglePreviewMode);
        login.liveToggle.onValueChanged.AddListener(login.OnToggleLiveMode);
        login.writeToggle.onValueChanged.AddListener(login.OnToggleWriteMode);
        login.readOnlyToggle.onValueChanged.AddListener(login.OnToggleReadOnlyMode);
        login.initialisingText.text = "Initialising...";
        login.initialisingText.enabled = false;
        login.editWarningText.text = "Changes are written to the user's save.";
        login.readOnlyWarningText.text = "Read only.";
        Art(Mark(root.transform, "ban").gameObject.AddComponent<UsersMaintenanceBanMenu>());
        Art(Mark(root.transform, "messaging").gameObject.AddComponent<UsersMaintenanceMessagingMenu>());
        root.SetActive(true);
    }

    static void DeveloperScene()
    {
        GameObject root = new GameObject("DeveloperMenu") { tag = "HudCamera" };
        root.SetActive(false);
        // The menu's canvas is drawn by its own camera, which the thumbnails of its rows measure with.
        Canvas canvas = root.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = new GameObject("DeveloperCamera").AddComponent<Camera>();
        canvas.worldCamera.orthographic = true;
        DeveloperMenu menu = root.AddComponent<DeveloperMenu>();
        menu.fighterDeveloperInfosParent = Mark(menu, "fighters");
        menu.fighterDeveloperInfoPrefab = EngineLoop.CreatePrefab("FighterDeveloperInfo").AddComponent<FighterDeveloperInfo>();
        Art(menu.fighterDeveloperInfoPrefab);
        Pressed(menu, "toCity", menu.ToCity);
        FighterWindow(menu);
        HeroesPanel(menu);

        ConsumableDeveloperWindow consumables = Child<ConsumableDeveloperWindow>(menu);
        consumables.name = "consumablesWindow";
        Art(consumables);
        Art(consumables.template);
        Pressed(menu, "consumables", () => { consumables.gameObject.SetActive(true); consumables.Open(); });

        // The classes' cards show each class's state; they take no touch here, as a card's touch in the developer scene
        // unlocks a class that is bought in the shop.
        DeveloperUnlockClassesPanel classes = Child<DeveloperUnlockClassesPanel>(menu);
        classes.name = "unlockClassesPanel";
        Art(classes);
        classes.fighterTypesUnlocks = Resources.Load<FighterTypeUnlockSO>("Fighters/FighterTypeUnlocks");
        classes.unlocks = Array.ConvertAll(classes.fighterTypesUnlocks.unlockGroups, group =>
        {
            GladiatorUnlockedUI card = Mark(classes, group.unlockGroup.ToString()).gameObject.AddComponent<GladiatorUnlockedUI>();
            card.showHqLevel = true;
            foreach (string part in new[] { "fighterImage", "lockedImage", "lockedBgImage" })
                typeof(GladiatorUnlockedUI).GetField(part).SetValue(card, Mark(card, part).gameObject.AddComponent<Image>());
            card.hqLevel = Mark(card, "hqLevel").gameObject.AddComponent<Text>();
            return card;
        });
        Pressed(menu, "unlockClasses", classes.Open);

        // The users maintenance operations on the loaded user (its save, upload, maintenance mode, its details).
        UsersMaintenanceOperationsMenu operations = Child<UsersMaintenanceOperationsMenu>(menu);
        operations.name = "operations";
        operations.gameObject.AddComponent<CanvasGroup>();
        Art(operations);
        Pressed(menu, "usersMaintenance", () => operations.gameObject.SetActive(true));

        OnlineMessagesAdminMenu messages = OnlineMessagesAdmin(menu);
        OfferConfigurator offers = Child<OfferConfigurator>(menu);
        offers.name = "offerConfigurator";
        Tree(offers, 5, new System.Collections.Generic.HashSet<Type>());
        // The list the select window shows and its chosen row are set as it opens.
        UnityEngine.Object.DestroyImmediate(offers.selectWindow.dropdown.gameObject);
        UnityEngine.Object.DestroyImmediate(offers.selectWindow.selectedRow.gameObject);
        offers.layout.AddOptions(new System.Collections.Generic.List<string>(Enum.GetNames(typeof(GameOfferContent.GameOffersWindowLayout))));
        Pressed(menu, "offerConfiguratorButton", () => offers.gameObject.SetActive(true));

        // The admin menu: the player's id, the multiplayer events and the league event's info, matchmaking and attacks.
        AdminDBMenu admin = Child<AdminDBMenu>(menu);
        admin.name = "adminDBMenu";
        Art(admin);
        Pressed(menu, "adminDB", admin.Open);

        // The events calendar: a year and a month to show, the day's cells from their templates.
        EventsCalendar calendar = Child<EventsCalendar>(menu);
        calendar.name = "eventsCalendar";
        Art(calendar);
        calendar.YearDropDown.AddOptions(new System.Collections.Generic.List<string> { DateTime.UtcNow.Year - 1 + "", DateTime.UtcNow.Year + "", DateTime.UtcNow.Year + 1 + "" });
        calendar.MonthDropDown.AddOptions(new System.Collections.Generic.List<string>(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.MonthNames.Take(12)));
        calendar.ChangeDateButton.onClick.AddListener(calendar.ChangeMonth);
        foreach (Component template in new Component[] { calendar.DayTemplate, calendar.EventTemplate, calendar.OfferTemplate, calendar.SeasonTemplate, calendar.EventInfoTemplate })
            template.gameObject.SetActive(false);
        Pressed(calendar, "loginPreview", calendar.LoginPreview);
        Pressed(calendar, "loginLive", calendar.LoginLive);
        Pressed(menu, "eventsCalendarButton", () => calendar.gameObject.SetActive(true));

        // A row for each of the city's resources and for each orb: its count, the amount to add, add and reset.
        foreach (ResourceTypes type in new[] { ResourceTypes.GOLD, ResourceTypes.WOOD, ResourceTypes.STONE, ResourceTypes.IRON, ResourceTypes.HARD_COIN, ResourceTypes.TOKEN_CHALLENGE_WOOD })
        {
            DeveloperResourcesAddButtons row = Row<DeveloperResourcesAddButtons>(menu, "resource " + type);
            row.type = type;
            row.needWarehouse = type != ResourceTypes.HARD_COIN && type != ResourceTypes.TOKEN_CHALLENGE_WOOD;
            Pressed(row, "add", row.AddResource);
            Pressed(row, "reset", row.ResetButton);
            if (row.needWarehouse)
                Pressed(row, "fill", row.FillMaxCapacity);
        }
        foreach (OrbManager.OrbColor color in new[] { OrbManager.OrbColor.BLUE, OrbManager.OrbColor.GREEN, OrbManager.OrbColor.ORANGE, OrbManager.OrbColor.PINK })
            foreach (OrbManager.OrbSize size in new[] { OrbManager.OrbSize.SMALL, OrbManager.OrbSize.MEDIUM, OrbManager.OrbSize.BIG })
            {
                DeveloperOrbsAddButtons row = Row<DeveloperOrbsAddButtons>(menu, "orb " + color + " " + size);
                row.color = color;
                row.size = size;
                Pressed(row, "add", row.AddResource);
                Pressed(row, "reset", row.ResetButton);
            }
        // A thumbnail is a rect on the canvas.
        foreach (Thumbnail thumbnail in root.GetComponentsInChildren<Thumbnail>(true))
            thumbnail.gameObject.AddComponent<RectTransform>();
        menu.fighterDeveloperInfoPrefab.thumbnail.gameObject.AddComponent<RectTransform>();
        root.SetActive(true);

        Splash();
        messages.quality = GameFSM.Instance.prefabs.qualitySettingsConfigurator;
        // The fighters' rows read their stats bonus on the same example stats as the match factory.
        menu.fighterDeveloperInfoPrefab.exampleStats = (FighterStatsMonobehaviourWrapper)typeof(MatchsFactory)
            .GetField("exampleFighterStats", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(GameFSM.Instance.prefabs.matchsFactory);
    }

    /// <summary>
    /// The fighter window a fighter's row opens: its level, rank and rarity lists, its bars, its item slots (each opens
    /// the items window) and its five skill slots (each opens the skills window), art blank.
    /// </summary>
    static void FighterWindow(DeveloperMenu _menu)
    {
        FighterDeveloperWindow window = Child<FighterDeveloperWindow>(_menu);
        window.name = "fighterDeveloperWindow";
        Art(window);
        _menu.fighterDeveloperWindow = window;
        // The item slots stand in their panel, which a hero's window hides.
        Into(window.slots, window.rightSlotButton, window.leftSlotButton, window.helmetSlotButton, window.util1SlotButton, window.util2SlotButton,
            window.leftSlotLocked.transform, window.helmetSlotLocked.transform, window.util1SlotLocked.transform, window.util2SlotLocked.transform,
            window.slot1Th, window.slot2Th, window.slot3Th, window.slot4Th, window.slot5Th);
        Options(window.rankDropdown, FighterManager.MAX_RANKS_PLAYER, "Rk.");
        Options(window.initialRankDropDown, FighterManager.MAX_RANKS_PLAYER, "Rk.");
        Options(window.levelDropdown, FighterManager.LEVELS_PER_RANK, "Lv.");
        window.rarityDropdown.AddOptions(new System.Collections.Generic.List<string> { "R1", "R2", "R3", "R4", "R5" });
        UnlockTypes[] slots = { UnlockTypes.ActiveSkill1, UnlockTypes.ActiveSkill2, UnlockTypes.PassiveSkill1, UnlockTypes.PassiveSkill2, UnlockTypes.PassiveSkill3 };
        SkillDevelopmentInfo[] skills = { window.activeSkill1, window.activeSkill2, window.passiveSkill1, window.passiveSkill2, window.passiveSkill3 };
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].unlockType = slots[i];
            Options(skills[i].levelDropdown, 5, "");
        }
        // The items and skills windows list rows made from their templates, under each template's parent.
        Art(window.itemsWindow.itemInfoTemplate);
        window.itemsWindow.itemInfoTemplate.item = window.itemsWindow.selectedItem = null;
        window.itemsWindow.gameObject.SetActive(false);
        Art(window.skillsWindow.skillRowTemplate);
        window.skillsWindow.gameObject.SetActive(false);
    }

    /// <summary>The heroes' panel: a card for each hero of the heroes' table, from its template; a card opens the fighter window.</summary>
    static void HeroesPanel(DeveloperMenu _menu)
    {
        DeveloperHeroesPanel panel = Child<DeveloperHeroesPanel>(_menu);
        panel.name = "heroesPanel";
        panel.template = Mark(panel, "template").gameObject.AddComponent<HeroesResidenceTemplate>();
        panel.template.developerMenu = _menu;
        panel.template.isDeveloperScene = true;
        Art(panel.template);
        // A price button's time stands in its own panel, which the button shows and hides.
        foreach (GFFMultiResourceButton price in new[] { panel.template.unlockButton, panel.template.getItButton })
            price.time.transform.SetParent(Mark(price, "timePanel"));
        panel.garbage = new System.Collections.Generic.List<GameObject>();
        panel.heroes = Resources.Load<HeroFightersUnlocks>("Fighters/HeroesUnlocks");
        _menu.heroesPanel = panel;
        Pressed(_menu, "heroes", panel.Initialize);
    }

    /// <summary>
    /// The online messages' admin menu: messages or recovery, the server to sign in to, then the messages the scene
    /// lists (one, as data) to send, and the window that tells the service's answer.
    /// </summary>
    static OnlineMessagesAdminMenu OnlineMessagesAdmin(DeveloperMenu _menu)
    {
        OnlineMessagesAdminMenu messages = Child<OnlineMessagesAdminMenu>(_menu);
        messages.name = "onlineMessagesAdmin";
        // The player ids' field stands in a row of its own, which the menu shows and hides.
        messages.playerIds = Mark(Mark(messages, "playerIdsRow"), "playerIds").gameObject.AddComponent<InputField>();
        messages.quality = GameFSM.Instance == null ? null : GameFSM.Instance.prefabs.qualitySettingsConfigurator;
        Art(messages);
        // Each screen holds its own controls.
        Into(messages.messagesOrRecoveryScreen, messages.messagesBtn, messages.recoverySystemBtn);
        Into(messages.initialScreen, messages.loginPreview, messages.loginLive);
        Into(messages.messagesScreen, messages.allMessages, messages.playerIds.transform.parent, messages.messageOfferId, messages.gameSparksToggle,
            messages.sendMessage, messages.sendMessageToMyself, messages.sendOffer, messages.sendOfferTomyself, messages.newMessage, messages.deleteMessage,
            messages.templateToShowSelectedMessage);
        messages.responseWindow.gameObject.SetActive(false);
        messages.gameSparksToggle.thumbImg.gameObject.AddComponent<RectTransform>();
        Art(messages.createMessageWindow);
        foreach (GameObject panel in new[] { messages.responseWindow.succes, messages.responseWindow.error })
            Mark(panel.transform, "label").gameObject.AddComponent<Text>().text = panel == messages.responseWindow.succes ? "Done." : "Failed.";
        messages.messages.Add(Resources.Load<OnlineMessagesSO>("OnlineMessages/News"));
        Pressed(_menu, "onlineMessagesAdminButton", () => messages.gameObject.SetActive(true));
        return messages;
    }

    /// <summary>
    /// A panel's art down _depth levels of its own parts: a row's template and a window it opens start hidden; a part's
    /// reference back to a panel above it is no art of its own (the panel sets it as it opens).
    /// </summary>
    static void Tree(MonoBehaviour _part, int _depth, System.Collections.Generic.HashSet<Type> _above)
    {
        Art(_part, 1);
        _above = new System.Collections.Generic.HashSet<Type>(_above) { _part.GetType() };
        foreach (FieldInfo field in _part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            MonoBehaviour child = field.GetValue(_part) as MonoBehaviour;
            if (child == null || child.transform.parent != _part.transform)
                continue;
            if (_above.Contains(child.GetType()))
            {
                UnityEngine.Object.DestroyImmediate(child.gameObject);
                field.SetValue(_part, null);
                continue;
            }
            if (_depth > 1)
                Tree(child, _depth - 1, _above);
            if (field.Name == "template" || child.GetType().Name.EndsWith("Window"))
                child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The city's debug HUD (the next upload's countdown, a save button), on its canvas: it stays only while the developer
    /// menu is on.
    /// </summary>
    static void CityDebugHud()
    {
        GameObject hud = new GameObject("CityDebugHud");
        hud.SetActive(false);
        hud.AddComponent<Canvas>();
        CityDebugHud debug = hud.AddComponent<CityDebugHud>();
        Art(debug);
        // Its test of a visit: the player's own city, downloaded as another player's would be.
        Pressed(debug, "visitCity", debug.TestVisitCity);
        hud.SetActive(true);
    }

    /// <summary>
    /// A combat's debug HUD (the match's name, the skill points and timers, the turns, grid and placement switches, pause,
    /// win, lose and exit), on the arena's object _hud: it stays only while the developer menu is on.
    /// </summary>
    static void CombatDebugHud(GameObject _hud)
    {
        _hud.AddComponent<Canvas>();
        GFFDebugHud debug = _hud.AddComponent<GFFDebugHud>();
        Art(debug);
        // The turns' list: a label for each fighter, copied from its template.
        debug.turnTargetTemplate.transform.SetParent(Mark(debug, "turns"));
        debug.turnTargetTemplate.gameObject.SetActive(false);
        Pressed(debug, "instantWin", debug.InstantWin);
        Pressed(debug, "instantLose", debug.InstantLose);
        Pressed(debug, "exit", debug.Exit);
    }

    /// <summary>Puts _parts under _screen, as a screen of the scene holds its controls.</summary>
    static void Into(GameObject _screen, params Component[] _parts)
    {
        foreach (Component part in _parts)
            part.transform.SetParent(_screen.transform);
    }

    /// <summary>A list's options as the scene holds them: _count numbered options.</summary>
    static void Options(Dropdown _list, int _count, string _prefix)
    {
        for (int i = 0; i < _count; i++)
            _list.options.Add(new Dropdown.OptionData(_prefix + (_prefix.Length > 0 ? i + 1 : i)));
    }

    /// <summary>A panel row holding T, its art blank (a text and an input field made of the fields it names).</summary>
    static T Row<T>(Component _parent, string _name) where T : MonoBehaviour
    {
        GameObject row = new GameObject(_name);
        row.transform.SetParent(_parent.transform);
        T part = row.AddComponent<T>();
        Art(part);
        return part;
    }

    /// <summary>A button under _parent whose click calls _onClick, as the scene's listener names it.</summary>
    static Button Pressed(Component _parent, string _name, UnityAction _onClick)
    {
        GameObject button = new GameObject(_name, typeof(RectTransform));
        button.transform.SetParent(_parent.transform);
        button.AddComponent<Image>();
        Button pressed = button.AddComponent<Button>();
        pressed.onClick.AddListener(_onClick);
        return pressed;
    }
}
