using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The city HUD's clan windows as its prefab holds them (art blank): the clan building's window with its tabs and
// contents (find and join, create and the banner editor, orbs), the banners' parts, the chat panel. A banner draws
// its swatch indices through the banner material's swatch strip, whose height is the number of colours.
public static partial class Scenes
{
    const int BannerColours = 8, BannerShapes = 4, BannerPatterns = 4, BannerIcons = 4;

    static Texture2D swatchStrip;

    static void ClanWindows(CityHud _hud)
    {
        UIClanArt(_hud.uiClan);
        ClanWindow window = _hud.clanWindow;
        // Each tab's button stands on the tab that the window shows and hides.
        Get<RebornButton>(window, "joinButton").transform.SetParent(Get<Image>(window, "joinButtonTab").transform);
        Get<Text>(window, "joinButtonTabTex").transform.SetParent(Get<Image>(window, "joinButtonTab").transform);
        Get<RebornButton>(window, "myClanButton").transform.SetParent(Get<Image>(window, "myClanTab").transform);
        Get<RebornButton>(window, "createButton").transform.SetParent(Get<Image>(window, "createButtonTab").transform);
        Get<Image>(window, "orbsTab").transform.SetParent(Get<RebornButton>(window, "orbsButton").transform);
        Get<Image>(window, "perksTab").transform.SetParent(Get<RebornButton>(window, "perksButton").transform);
        Get<GameObject>(window, "error").SetActive(false);
        foreach (ClanWindowBaseContent placeholder in window.GetComponentsInChildren<ClanWindowBaseContent>(true))
            UnityEngine.Object.DestroyImmediate(placeholder.gameObject);
        SetField(window, "joinContentPrefab", JoinContent());
        SetField(window, "createContentPrefab", CreateContent());
        SetField(window, "orbsContentPrefab", OrbsContent());
        SetField(window, "myClanPrefab", MyClanContent());
        SetField(window, "perksContentPrefab", PerksContent());
        ClanBannerArt(_hud);
        // The chat panel, on the HUD's chat layer.
        _hud.chatHud.gameObject.SetActive(true);
        ChatArt(_hud.uiClanChat);
        // The clan ranking's tabs, tinted as the board they show is up.
        GFFClanRankingWindows ranking = _hud.clanRankingWindow;
        ranking.buttons = new[] { ranking.globalButton, ranking.localButton };
        foreach (RebornButton tab in ranking.buttons)
            tab.gameObject.AddComponent<Image>();
        // The last season's board is offered on its own panel.
        ranking.viewPreviousRankingButton.transform.SetParent(ranking.previousLeagueComponent.transform);
        ranking.previousButtonText.transform.SetParent(ranking.viewPreviousRankingButton.transform);
        // The clan war's card in the multiplayer events window, its ranking button as its prefab wires it.
        MultiplayerEventClanWarInfo clanWar = EventCard<MultiplayerEventClanWarInfo>(_hud.multiplayerEventsWindow.defaultEventInfoTemplate.transform.parent);
        Call(Button(clanWar, "rankingButton"), clanWar, "OnRankingButtonClicked");
        _hud.multiplayerEventsWindow.customMultiplayerEventInfoPrefabs = _hud.multiplayerEventsWindow.customMultiplayerEventInfoPrefabs.Concat(new[]
            { new MultiplayerEventsWindow.MultiplayerEventsInfoPrefabs { eventType = "ClanWarMultiplayerEvent", infoPrefab = clanWar } }).ToArray();
        // The clan war's window: its sections by the war's state (each button of the start of a war on the searching
        // one), the lesson's pages.
        ClanWarsInfoWindow war = _hud.clanWarInfoWindow;
        ClanWarsInfoWindowArt(war);
        // The last war's window and its ranking, prefabs of their own.
        UnityEngine.Object.DestroyImmediate(_hud.pastClanWarInfoWindow.gameObject);
        UnityEngine.Object.DestroyImmediate(_hud.pastClanWarRanking.gameObject);
        _hud.pastClanWarInfoWindow = Prefab<ClanWarsPreviousInfoWindows>("pastClanWarInfoWindow");
        _hud.pastClanWarRanking = Prefab<ClanWarsPreviousResultRankingWindow>("pastClanWarRanking");
        ClanBannerArt(_hud.pastClanWarInfoWindow);
        ClanBannerArt(_hud.pastClanWarRanking);
        // The orbs request's window: its message's text and placeholder.
        InputMessageWindow orbsRequest = _hud.orbsRequestWindow;
        orbsRequest.message.textComponent = UI<Text>(orbsRequest.message, "text");
        orbsRequest.message.placeholder = UI<Text>(orbsRequest.message, "placeholder");
        // The windows are prefabs of their own, active: each hides itself as it wakes (the confirmation window asks
        // before a leave, a kick or a demotion).
        foreach (MonoBehaviour clanWindow in new MonoBehaviour[] { window, ranking, _hud.confirmationWindow, orbsRequest, war })
        {
            clanWindow.transform.SetParent(EngineLoop.CreatePrefab(clanWindow.name).transform);
            clanWindow.gameObject.SetActive(true);
        }
    }

    /// <summary>The chat panel: its input's text, and the donation panel, closed.</summary>
    static void ChatArt(UIClanChat _chat)
    {
        _chat.chatInput.textComponent = UI<Text>(_chat.chatInput, "text");
        Art(_chat.donatePanel, 1);
        DonationSlots(_chat.donatePanel);
        // The request it donates to is the chat row's, handed in as it opens.
        UnityEngine.Object.DestroyImmediate(_chat.donatePanel.uiOrbRequest.gameObject);
        _chat.donatePanel.gameObject.SetActive(false);
        ChatScroller(_chat.scrollRect);
        // The send button takes a touch while the input holds a message.
        _chat.chatInput.onValueChanged.AddListener(_chat.OnInputChanged);
        _chat.sendButton.interactable = false;
    }

    /// <summary>The clan war's window: its sections by the war's state (each button of the start of a war on the searching one).</summary>
    static void ClanWarsInfoWindowArt(ClanWarsInfoWindow _war)
    {
        ArtDeep(_war, 3);
        foreach (string button in new[] { "startWarButton", "viewLastWarInfoButton" })
            Get<RebornButton>(_war, button).transform.SetParent(Get<GameObject>(_war, "seachStateSection").transform);
        foreach (string button in new[] { "cancelWarButton", "viewLastWarInfo2Button" })
            Get<RebornButton>(_war, button).transform.SetParent(Get<GameObject>(_war, "searchingStateSection").transform);
        Get<RebornButton>(_war, "startWarButton").gameObject.AddComponent<Image>();
        Get<ClanWarsCalculateWarSection>(_war, "calculateWarTemplate").transform.SetParent(Get<GameObject>(_war, "calculateWarSection").transform);
        foreach (string section in new[] { "warInfoSection", "rewardSectionTemplate" })
            Get<Component>(_war, section).transform.SetParent(EngineLoop.CreatePrefab(section).transform);
        Unset(_war, "cachedWarInfoSectionInstance");
        Unset(_war, "cachedRewardSectionInstance");
    }

    /// <summary>
    /// The chat's scroller: its viewport (the scroller's own rect, a panel's height), the content the rows stand on
    /// and the row, one part a kind of message (a simple message, a war message, a join request, an orb request).
    /// </summary>
    static void ChatScroller(UIScrollRect _scroller)
    {
        RectTransform viewport = (RectTransform)_scroller.transform;
        viewport.sizeDelta = new Vector2(400f, 600f);
        RectTransform content = UI<CanvasGroup>(_scroller, "content").GetComponent<RectTransform>();
        object components = Get<object>(_scroller, "m_components");
        components.GetType().GetField("m_viewport").SetValue(components, viewport);
        components.GetType().GetField("m_maskRect").SetValue(components, viewport);
        components.GetType().GetField("m_content").SetValue(components, content);
        UIClanChatTemplate row = UI<UIClanChatTemplate>(content, "message");
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 100f);
        ArtDeep(row, 2);
        // The row's index text is the scroller's debug aid: not on the prefab.
        UnityEngine.Object.DestroyImmediate(Get<Text>(row, "m_itemText").gameObject);
        SetField(row, "m_itemText", null);
        SetField(_scroller, "m_itemTemplate", row);
    }

    /// <summary>The banners' parts: their shapes, patterns, icons and role icons (blank), and the default banners.</summary>
    static void UIClanArt(UIClan _clan)
    {
        Func<int, Sprite[]> sprites = count => Array.ConvertAll(new Sprite[count], _ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
        _clan.bannerShapeCount = BannerShapes;
        _clan.bannerPatterns = sprites(BannerPatterns);
        _clan.bannerIcons = sprites(BannerIcons);
        _clan.bannerFrames = sprites(1);
        _clan.roleIcons = sprites(Enum.GetValues(typeof(ClanRole)).Length);
        _clan.debugBannerIndex = -1;
        _clan.defaultBanners = new[]
        {
            new ClanBanner { pattern = 1, icon = 2, patternSwatch1 = 1, patternSwatch2 = 2, trimSwatch = 3, iconSwatch1 = 4, iconSwatch2 = 5 }.ToBase64(),
            new ClanBanner { shape = 1, pattern = 2, icon = 1, patternSwatch1 = 6, patternSwatch2 = 7, trimSwatch = 0, iconSwatch1 = 1, iconSwatch2 = 2 }.ToBase64(),
        };
    }

    /// <summary>The banner images under _root draw with the banner material, whose swatch strip holds the colours.</summary>
    static void ClanBannerArt(Component _root)
    {
        Material banner = new Material((Shader)null);
        banner.SetTexture("_Swatch", SwatchStrip());
        foreach (UIBannerImage image in _root.GetComponentsInChildren<UIBannerImage>(true))
            image.material = banner;
        foreach (ClanLevelComponent level in _root.GetComponentsInChildren<ClanLevelComponent>(true))
        {
            Art(level, 1);
            level.clanExpSlider.interactable = false;
        }
    }

    static Texture2D SwatchStrip()
    {
        return swatchStrip ?? (swatchStrip = new Texture2D(1, BannerColours));
    }

    /// <summary>The find and join content: the search field and buttons, and the row a found clan is listed with.</summary>
    static ClanWindowBaseContent JoinContent()
    {
        ClanWindowJoinContent content = Content<ClanWindowJoinContent>();
        // The search field's text is the input field's.
        InputField search = UI<InputField>(content, "searchInput");
        content.searchField.transform.SetParent(search.transform);
        search.textComponent = content.searchField;
        content.rowTemplate.joinButton.joinButton.gameObject.AddComponent<Image>();
        return content;
    }

    /// <summary>The create content: name, description, the three dropdowns, the banner and its editor.</summary>
    static ClanWindowBaseContent CreateContent()
    {
        ClanWindowCreateContent content = Content<ClanWindowCreateContent>();
        Dropdown(Get<RebornDropdown>(content, "permissionDropdown"), "CLAN_PERSMISSION_ANYONE", "CLAN_PERSMISSION_REQUEST");
        Dropdown(Get<RebornDropdown>(content, "minFameDropdown"), "0", "400", "800", "1500", "3000", "6000", "10000", "18000");
        Dropdown(Get<RebornDropdown>(content, "languageDropdown"), "EN", "FR", "DE", "ES", "PT", "IT", "NL", "RU", "JA", "CH", "KO", "TK", "AR");
        foreach (string field in new[] { "nameInput", "descriptionInput" })
            Get<InputField>(content, field).textComponent = UI<Text>(Get<InputField>(content, field), "text");
        ClanFlagEditorWindow editor = Get<ClanFlagEditorWindow>(content, "flagEditor");
        Selector(editor, "shape", BannerShapes, false);
        Selector(editor, "patternModel", BannerPatterns, false);
        Selector(editor, "logoModel", BannerIcons, false);
        foreach (string field in new[] { "patternMainColor", "patternSecondayColor", "patternTrimColor", "logoMainColor", "logoSecondayColor" })
            Selector(editor, field, BannerColours, true);
        return content;
    }

    /// <summary>A dropdown's caption and its options, as the prefab lists them.</summary>
    static void Dropdown(Dropdown _dropdown, params string[] _options)
    {
        _dropdown.captionText = UI<Text>(_dropdown, "caption");
        _dropdown.AddOptions(new System.Collections.Generic.List<string>(_options));
    }

    /// <summary>
    /// One of the banner editor's selectors: its swatch (a dropdown of _count choices, a colour strip for colours),
    /// the next and previous buttons and the count.
    /// </summary>
    static void Selector(ClanFlagEditorWindow _editor, string _field, int _count, bool _colour)
    {
        ClanFlagEditorWindowSwatchSelector selector = Get<ClanFlagEditorWindowSwatchSelector>(_editor, _field);
        selector.swatch.AddOptions(new System.Collections.Generic.List<string>(new string[_count]));
        if (_colour)
            (UI<RawImage>(selector.swatch, "strip")).texture = SwatchStrip();
        selector.swatch.targetGraphic = _colour ? (Graphic)selector.swatch.GetComponentInChildren<RawImage>(true) : UI<Image>(selector.swatch, "image");
    }

    /// <summary>
    /// The donation panel's slots: the player's orbs, one a colour and size (a touch puts one in the donation), and the
    /// donation's four (a touch takes one back).
    /// </summary>
    static void DonationSlots(UIDonateOrbs _panel)
    {
        foreach (OrbManager.OrbColor colour in new[] { OrbManager.OrbColor.BLUE, OrbManager.OrbColor.GREEN, OrbManager.OrbColor.ORANGE, OrbManager.OrbColor.PINK })
            foreach (OrbManager.OrbSize size in new[] { OrbManager.OrbSize.SMALL, OrbManager.OrbSize.MEDIUM, OrbManager.OrbSize.BIG })
            {
                ClanChatOrbsTemplate orbs = OrbsSlot(_panel, colour + " " + size);
                orbs.type = colour;
                orbs.size = size;
                SetField(orbs, "isDonate", true);
                _panel.orbsTemplate.Add(orbs);
            }
        for (int i = 0; i < 4; i++)
            _panel.donationTemplate.Add(OrbsSlot(_panel, "donation"));
    }

    static ClanChatOrbsTemplate OrbsSlot(UIDonateOrbs _panel, string _name)
    {
        ClanChatOrbsTemplate slot = UI<ClanChatOrbsTemplate>(_panel, _name);
        Art(slot, 1);
        // The count and the orb show on the full slot; the orb greys when there is none to give.
        Get<Text>(slot, "value").transform.SetParent(Get<GameObject>(slot, "full").transform);
        SetField(slot, "imagesToDecolorWhenIs0", new System.Collections.Generic.List<Image> { Get<Image>(slot, "orbImage") });
        SetField(slot, "disabled", new Material(Shader.Find("UI/Default")));
        return slot;
    }

    /// <summary>The orbs content: a bonus bar for each orb colour and the storage bar.</summary>
    static ClanWindowBaseContent OrbsContent()
    {
        ClanWindowOrbContent content = Content<ClanWindowOrbContent>();
        foreach (ResourceTypes orb in new[] { ResourceTypes.CLAN_BLUE_ORB, ResourceTypes.CLAN_GREEN_ORB, ResourceTypes.CLAN_ORANGE_ORB, ResourceTypes.CLAN_PINK_ORB })
        {
            ClanWindowOrbContentOrbsBonusBar bar = UI<ClanWindowOrbContentOrbsBonusBar>(content, orb.ToString());
            Art(bar, 1);
            HandedIn(bar);
            // The bonus's time left shows on a panel of its own.
            bar.bonusReaminingValue.transform.SetParent(UI<RectTransform>(bar, "remaining"));
            bar.orbsType = orb;
            bar.descriptionKey = "_ORBS_CLAN_TITLE" + orb.ToString().Replace("CLAN", "").Replace("_ORB", "");
            bar.glows = new GameObject[5];
            bar.levelSliders = new Slider[5];
            bar.levelTxt = new GameObject[5];
            bar.percentageText = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                bar.levelSliders[i] = UI<Slider>(bar, "level" + (i + 1));
                bar.levelSliders[i].interactable = false;
                bar.levelSliders[i].fillRect = UI<Image>(bar.levelSliders[i], "fill").rectTransform;
                bar.glows[i] = UI<Image>(bar.levelSliders[i], "glow").gameObject;
                bar.levelTxt[i] = UI<Text>(bar.levelSliders[i], "locked").gameObject;
                bar.percentageText[i] = UI<Text>(bar.levelSliders[i], "percentage").gameObject;
            }
            content.bonusBars.Add(bar);
        }
        // The storage bar's colours share its width.
        content.storehouseBar.gameObject.AddComponent<RectTransform>();
        return content;
    }

    /// <summary>
    /// The my clan content: the clan's data, the member row (a touch opens the member's tooltip, one for the rows,
    /// laid on the content) and the buttons of the master, the member and the visitor.
    /// </summary>
    static ClanWindowBaseContent MyClanContent()
    {
        ClanWindowMyClanContent content = Content<ClanWindowMyClanContent>();
        content.joinButton.joinButton.gameObject.AddComponent<Image>();
        content.retryButton.transform.SetParent(content.errorMode.transform);
        ClanWindowMyClanMemberTemplate row = content.clanMemberTemplate;
        row.gameObject.AddComponent<RebornButton>();
        row.clanMemberTooltip.transform.SetParent(content.transform);
        row.clanMemberTooltip.gameObject.SetActive(false);
        // A touch on the tooltip's menu is not one outside it.
        foreach (Transform part in row.clanMemberTooltip.GetComponentsInChildren<Transform>(true))
            part.gameObject.tag = "TooltipMenu";
        return content;
    }

    /// <summary>The perks content: the clan's banner, level and limits, and a perk's row (its level's stars).</summary>
    static ClanWindowBaseContent PerksContent()
    {
        ClanWindowPerksContent content = Content<ClanWindowPerksContent>();
        ClanWindowPerkTemplate row = Get<ClanWindowPerkTemplate>(content, "m_perkTemplate");
        SetField(row, "m_stars", new[] { UI<Image>(row, "star1"), UI<Image>(row, "star2"), UI<Image>(row, "star3") });
        SetField(row, "m_graphicsToDisable", new Graphic[0]);
        content.allValuesText.AddRange(new[] { "m_orbsRequestLimit", "m_orbsDonationLimit", "m_orbsRequestTime", "m_trainingTimeReduction", "m_autoHealing" }.Select(field => Get<Text>(content, field)));
        row.gameObject.SetActive(false);
        return content;
    }

    /// <summary>A clan window's content prefab and its art.</summary>
    static T Content<T>() where T : ClanWindowBaseContent
    {
        GameObject prefab = EngineLoop.CreatePrefab(typeof(T).Name);
        prefab.AddComponent<RectTransform>();
        T content = prefab.AddComponent<T>();
        ArtDeep(content, 3);
        HandedIn(content);
        ClanBannerArt(content);
        return content;
    }

    /// <summary>
    /// A window, a window's content, a building, or a part that holds the one pointing at it, is handed in by the game
    /// as it runs, not held by the prefab: the art made for it goes.
    /// </summary>
    static void HandedIn(Component _root)
    {
        foreach (MonoBehaviour part in _root.GetComponentsInChildren<MonoBehaviour>(true))
            if (part != null && part != _root && (part is GFFWindow || part is ClanWindowBaseContent || part is AbstractEntity
                || !(part is UnityEngine.EventSystems.UIBehaviour) && part.transform.parent.GetComponentInParent(part.GetType()) != null))
                UnityEngine.Object.DestroyImmediate(part.gameObject);
    }

    /// <summary>A UI child of _parent: a RectTransform named _name holding T.</summary>
    static T UI<T>(Component _parent, string _name) where T : Component
    {
        GameObject part = new GameObject(_name, typeof(RectTransform));
        part.transform.SetParent(_parent.transform);
        return part.AddComponent<T>();
    }

    static T Get<T>(object _target, string _field)
    {
        for (Type type = _target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null)
                return (T)field.GetValue(_target);
        }
        throw new MissingFieldException(_target.GetType().Name, _field);
    }
}
