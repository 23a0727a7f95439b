using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The shop's and rewards' objects: on the Splash scene's GameFSM, the shop manager's catalog (src/Resources/Shop),
// its purchase message and the shop windows; in the city HUD prefab, the windows of the shop and rewards jobs with
// the entries and buttons their prefabs hold. Art is blank.
public static partial class Scenes
{
    /// <summary>The Splash scene's shop prefabs: the catalog and purchase message of the shop manager, the shop windows.</summary>
    static void ShopPrefabs(GameFSM _game)
    {
        GFFShopManager shop = _game.prefabs.shop;
        shop.gameObject.AddComponent<InAppValidator>();
        shop.ShopItems = new List<BravoShopItem>(Resources.Load<GameObject>("Shop/ShopItems").GetComponentsInChildren<BravoShopItem>(true));
        shop.purchaseInfoPanel = EngineLoop.CreatePrefab("PurchaseInfoWindow").AddComponent<GenericMesageWindows>();
        Art(shop.purchaseInfoPanel);
        shop.purchaseInfoPanel.AutocloseTime = 3f;
        // The new store's offers (src/Resources/Shop/NewOffers): their products are the catalog's too.
        NewOffersScriptableObject offers = Resources.Load<NewOffersScriptableObject>("Shop/NewOffers");
        shop.ShopItems.AddRange(offers.offers.ConvertAll(offer => offer.GetShopItem()));
        _game.prefabs.shopWindows = ShopWindowsPrefab(shop.ShopItems);
        _game.prefabs.shopOffersWindows = OffersShopWindowsPrefab(offers, shop.ShopItems);
        LiveEventPrefabs(_game);
        _game.prefabs.facebookLogin = EngineLoop.CreatePrefab("facebookLogin").AddComponent<FacebookLogin>();

        // Hard coins: a resource without a storage cap, its rewards added to the piggy bank (a tenth of them, when the
        // remote settings' defaults switch the piggy bank on).
        GFFResourcesManager resources = _game.prefabs.resourcesManager;
        resources.resourceOptions = new List<ResourcesOptions<ResourceTypes>>(resources.resourceOptions) { new GFFResourceOptions { type = ResourceTypes.HARD_COIN } }.ToArray();
        SetField(_game.prefabs.m_remoteSettingsController, "m_defaultSettings", Resources.Load<GameSettingsSO>("GameSettings"));
        HardCoinsSavingsController savings = _game.prefabs.hardCoinsSavingsController;
        savings.addSavingsWhenEarn = savings.addSavingsWhenSpend = true;
        savings.percentajeToAddToTheSavingsNormalized = 0.1f;

        // A reward's card takes its rarity's colour.
        if (_game.prefabs.itemManager.colorsByRarity.Length == 0)
            _game.prefabs.itemManager.colorsByRarity = new[] { Color.white, Color.white, Color.white, Color.white, Color.white, Color.white };

        _game.prefabs.achievementsManager.achievements = new List<AchievementMission>(Resources.LoadAll<AchievementMission>("Achievements"));
    }

    /// <summary>
    /// The shop: its backdrops, camera, close buttons, the offer window with its layouts, the subscription windows and
    /// a button for each product of the catalog, whose buy button calls the entry's Buy.
    /// </summary>
    static GladiatorShopWindows ShopWindowsPrefab(List<BravoShopItem> _items)
    {
        GameObject prefab = EngineLoop.CreatePrefab("GladiatorShopWindow");
        // A canvas of its own, whose parts are UI objects (the offers' scrolls measure themselves on it).
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<Canvas>();
        GladiatorShopWindows windows = prefab.AddComponent<GladiatorShopWindows>();
        Art(windows);
        OfferWindow(windows.offerWindow);
        Unset(windows.subscriptionInfoWindow, "m_shopWindow");
        Unset(windows.subscriptionConfirmationWindow, "instancedBackground");
        Label(windows.subscriptionConfirmationWindow.yesButton, "_YES");
        Label(windows.subscriptionConfirmationWindow.noButton, "_NO");
        windows.background.gameObject.AddComponent<RebornButton>();
        // Hidden until the shop opens an offer or the subscription (the confirmation, a window, hides itself as it wakes).
        windows.offerWindow.gameObject.SetActive(false);
        windows.subscriptionInfoWindow.gameObject.SetActive(false);
        windows.subscriptionInfoWindow.subscriptionShopItem = _items.Find(item => item.isSubcription);
        // The offers' products are bought from their offers' windows, not the shop's list.
        foreach (BravoShopItem item in _items.FindAll(product => !product.isOffer && !product.isNewOffer))
        {
            BravoShopItemButton entry = new GameObject(item.name).AddComponent<BravoShopItemButton>();
            entry.transform.SetParent(windows.shopGrp.transform);
            Art(entry);
            entry.shopItem = item;
            PrefabCall buy = entry.buyButton.gameObject.AddComponent<PrefabCall>();
            buy.target = entry;
            buy.method = "Buy";
            windows.shopItemsBtn.Add(entry);
        }
        return windows;
    }

    /// <summary>The special offer's window: its layouts, each hidden until the window opens it for its offer.</summary>
    static void OfferWindow(GameOfferWindow _window)
    {
        ArtDeep(_window, 4);
        // The highlighted statue's showcase draws its weapons from the weapons' loot table.
        foreach (GameOfferHighlightedStatueWindowItems showcase in _window.GetComponentsInChildren<GameOfferHighlightedStatueWindowItems>(true))
            showcase.randomReward = new RandomReward { table = Resources.Load<GameObject>("LootTables/Merchant/Weapons") };
        foreach (GameOfferWindowLayoutBase layout in _window.GetComponentsInChildren<GameOfferWindowLayoutBase>(true))
        {
            Art(layout);
            Unset(layout, "rewardGenerator");
        }
        Art(_window.threeOffersLayout);
        foreach (MonoBehaviour layout in _window.GetComponentsInChildren<MonoBehaviour>(true))
            if (layout.transform.parent == _window.transform)
                layout.gameObject.SetActive(false);
        // The shop it answers to is handed over as it opens.
        Unset(_window, "shopWindow");
    }

    /// <summary>
    /// The new store (the remote setting NewShopOption): its backdrop, camera and close buttons, a tab for each of its
    /// states, each tab's content, whose offers' buy buttons call their entry's Buy, the special offer's window and the
    /// offers' asset, the VIP tab's subscription of the catalog _items. Hidden until it opens.
    /// </summary>
    static GladiatorOffersShopWindows OffersShopWindowsPrefab(NewOffersScriptableObject _offers, List<BravoShopItem> _items)
    {
        GameObject prefab = EngineLoop.CreatePrefab("GladiatorOfferShopWindow");
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<Canvas>();
        GladiatorOffersShopWindows windows = prefab.AddComponent<GladiatorOffersShopWindows>();
        Art(windows, 4);
        SetField(windows, "m_offersSo", _offers);
        OfferWindow((GameOfferWindow)Field(windows, "m_offersContent"));
        // The shop's camera is off until the shop opens.
        ((Component)Field(windows, "m_shopCamera")).gameObject.SetActive(false);
        YesNoWindow confirmation = (YesNoWindow)Field(windows, "m_subscriptionConfirmationWindow");
        Unset(confirmation, "instancedBackground");
        Label(confirmation.yesButton, "_YES");
        Label(confirmation.noButton, "_NO");
        GladiatorOffersWindowVip vip = (GladiatorOffersWindowVip)Field(windows, "m_vipContent");
        Unset(vip, "m_subscriptionItem");
        vip.m_subscriptionItem = _items.Find(item => item.isSubcription);
        // The boosts' class buttons are in their group, which the boosts' tab hides when not split into classes.
        GladiatorOffersWindowBoost boosts = (GladiatorOffersWindowBoost)Field(windows, "m_boostFighterContent");
        foreach (RebornButton button in new[] { boosts.m_swordAndShieldButton, boosts.m_dualButton, boosts.m_twoHandsButton, boosts.m_spearButton })
            button.transform.SetParent(boosts.m_classesButtons.transform);
        List<GladiatorOffersWindowTap> taps = new List<GladiatorOffersWindowTap>();
        foreach (GladiatorOffersShopWindows.WindowStates state in System.Enum.GetValues(typeof(GladiatorOffersShopWindows.WindowStates)))
            if (state != GladiatorOffersShopWindows.WindowStates.NONE)
            {
                GameObject tabObject = new GameObject(state + "Tap", typeof(RectTransform));
                tabObject.SetActive(false);
                tabObject.transform.SetParent(windows.transform);
                GladiatorOffersWindowTap tap = tabObject.AddComponent<GladiatorOffersWindowTap>();
                Art(tap);
                tap.m_stateToInvoke = state;
                tabObject.SetActive(true);
                taps.Add(tap);
            }
        SetField(windows, "m_taps", taps);
        foreach (BravoShopItemButton entry in windows.GetComponentsInChildren<BravoShopItemButton>(true))
        {
            PrefabCall buy = entry.buyButton.gameObject.AddComponent<PrefabCall>();
            buy.target = entry;
            buy.method = "Buy";
        }
        return windows;
    }

    /// <summary>
    /// The city HUD's shop and rewards parts: the shop's, offers' and piggy bank's buttons, the VIP mark, the flag's
    /// menu, and the windows of the shop and rewards jobs, prefabs of their own as the city's windows are.
    /// </summary>
    static void ShopHud(CityHud _hud)
    {
        // Shown: the shop's button; the offers' and piggy bank's buttons, which hide themselves while they have nothing.
        foreach (Component button in new Component[] { _hud.addHardCoinsButton, _hud.starterPackButton, _hud.specialOfferButton, _hud.hardCoinsSavingsButton })
            button.gameObject.SetActive(true);
        _hud.vipPlayer.AddComponent<VipPlayerHUDComponent>();
        EventHud(_hud);
        // Each resource bar shows its resource (the particles of a reward fly to it), the hard coins' too.
        Dictionary<string, ResourceTypes> bars = new Dictionary<string, ResourceTypes> { { "hardBar", ResourceTypes.HARD_COIN },
            { "goldBar", ResourceTypes.GOLD }, { "woodBar", ResourceTypes.WOOD }, { "stoneBar", ResourceTypes.STONE }, { "ironBar", ResourceTypes.IRON } };
        foreach (ResourcesParticlesFeedback.ResourceParticlePair pair in _hud.GetComponent<ResourcesParticlesFeedback>().particlesCollection)
            if (bars.ContainsKey(pair.bar.name))
            {
                pair.type = pair.bar.type = bars[pair.bar.name];
                if (pair.bar.icon == null)
                    (pair.bar.icon = Child<Image>(pair.bar)).gameObject.SetActive(true);
            }

        // The message that pops up as an achievement is reached and the text that floats up from a reward: UI objects.
        foreach (string popup in new[] { "achievementUnlockedPrefab", "floatingTextPrefab" })
            ((Component)Field(_hud, popup)).gameObject.AddComponent<RectTransform>();

        // The flag's menu: its toggle and its buttons (the achievements log, the messages, settings, ranking, results).
        GameObject flagObject = new GameObject("Flag", typeof(RectTransform));
        flagObject.transform.SetParent(_hud.transform);
        Art(flagObject.AddComponent<FlagBehaviour>());

        // The hard-coin payment that also offers VIP is a window of that kind.
        _hud.buyHardWindowWithBecomeVIP = Replace<BuyHardWindowConstructionBecomeVIP>(_hud.buyHardWindowWithBecomeVIP);

        // The gifts' pending rewards window is the one that also shows the gift's message.
        _hud.pendingGiftRewardsWindow = Replace<PendingGiftRewardsWindow>(_hud.pendingGiftRewardsWindow);

        // The notifications beside the HUD: the pending rewards' and gifts' buttons among them.
        GameObject notifications = new GameObject("Notifications", typeof(RectTransform));
        notifications.transform.SetParent(_hud.transform);
        Art(notifications.AddComponent<GFFCityNotifications>());

        MonoBehaviour[] windows = { _hud.achievementWindow, _hud.hardCoinsSavingsWindow, _hud.buyHardWindowWithBecomeVIP, _hud.freeChestForVIPAdvertWindow,
            _hud.pendingRewardsWindow, _hud.pendingGiftRewardsWindow, _hud.onlineMessageAndSocialWindow, _hud.rateWindow, _hud.facebookWindow, _hud.likeFacebookWindow };
        foreach (MonoBehaviour window in windows)
            ArtDeep(window, 3);

        // The free chest's advert offers VIP on its yes button; the Facebook windows' rewards in hard coins.
        _hud.freeChestForVIPAdvertWindow.yesButton.gameObject.AddComponent<VipShopAdButton>().m_titleText = _hud.freeChestForVIPAdvertWindow.title;
        _hud.freeChestForVIPAdvertWindow.yesButton.GetComponent<VipShopAdButton>().m_priceText = Label(_hud.freeChestForVIPAdvertWindow.yesButton, "_PRICE");
        _hud.facebookWindow.hcOnLoigIn = _hud.likeFacebookWindow.hardcoinsReward = 50;
        Unset(_hud.likeFacebookWindow.facebookLikeButton, "rewardGenerator");
        _hud.likeFacebookWindow.facebookLikeButton.rewardGenerator = GameFSM.Instance.prefabs.chestRewardGenerator;
        // The inbox's rows are copies of its templates, one a kind of message.
        OnlineMessagesAndSocialWindow inbox = _hud.onlineMessageAndSocialWindow;
        foreach (OnlineMessageAbstract template in new OnlineMessageAbstract[] { inbox.infoMessageTemplate, inbox.giftMessageTemplate, inbox.clanMessageTemplate, inbox.restoreMessageTemplate })
            template.gameObject.SetActive(false);
        Unset(inbox.giftMessageTemplate, "chestRewardGenerator");
        inbox.giftMessageTemplate.chestRewardGenerator = GameFSM.Instance.prefabs.chestRewardGenerator;

        // A pending reward's window: its chest, touched open, then the chest's rewards to claim.
        ChestController chest = Resources.Load<ChestController>("Chests/Chest");
        chest.GetComponentInChildren<Animator>(true).runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Chests/ChestAnimator");
        ChestRewardsWindow rewards = ChestRewardsWindowPrefab();
        foreach (PendingRewardsWindow pending in new[] { _hud.pendingRewardsWindow, _hud.pendingGiftRewardsWindow })
        {
            foreach (string made in new[] { "chestControllerInstance", "chestRewardsWindowInstance", "chestprefab", "chestRewardsWindowPrefab" })
                Unset(pending, made);
            Unset(pending.chestLoaderHelper, "defaultChest");
            pending.chestprefab = pending.chestLoaderHelper.defaultChest = chest;
            pending.chestRewardsWindowPrefab = rewards;
            // The chest is drawn into a raw image, a loading ring shown until it is.
            foreach (System.Type part in new[] { typeof(Image), typeof(RawImage) })
                new GameObject(part.Name, typeof(RectTransform), part).transform.SetParent(pending.chestLoaderHelper.renderTextureImageForChest.transform);
        }

        // The achievements window lists a copy of its entry for each achievement.
        GFFAchievementWindow achievements = _hud.achievementWindow;
        Object.DestroyImmediate(achievements.predeterminateAchievement);
        GFFAchievementInfo entry = Child<GFFAchievementInfo>(achievements.gridAchievement);
        entry.name = "achievement";
        entry.gameObject.SetActive(true);
        Art(entry);
        entry.stars = new[] { Child<UnityEngine.UI.Image>(entry), Child<UnityEngine.UI.Image>(entry), Child<UnityEngine.UI.Image>(entry) };
        achievements.predeterminateAchievement = entry.gameObject;

        foreach (MonoBehaviour window in windows)
        {
            // A window makes its backdrop as it wakes.
            foreach (GFFWindow part in window.GetComponentsInChildren<GFFWindow>(true))
                if (part.instancedBackground != null)
                    Unset(part, "instancedBackground");
            window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
            window.gameObject.SetActive(true);
        }
    }

    /// <summary>The chests' rewards window: a card for each reward, in a scroll, and its claim and not-now buttons.</summary>
    static ChestRewardsWindow ChestRewardsWindowPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("ChestRewardsWindow");
        prefab.AddComponent<RectTransform>();
        ChestRewardsWindow window = prefab.AddComponent<ChestRewardsWindow>();
        ArtDeep(window, 3);
        window.showClaimButtons = true;
        ScrollRect scroll = (ScrollRect)Field(window, "scroll");
        GameObject content = new GameObject("content", typeof(RectTransform));
        content.transform.SetParent(scroll.transform);
        scroll.content = (RectTransform)content.transform;
        // The errors' window and a card of each kind of reward are prefabs of their own that the window copies.
        ((Component)Field(window, "errorsWindow")).transform.SetParent(EngineLoop.CreatePrefab("errorsWindow").transform);
        System.Type[] cards = { typeof(ResourceRewardInfo), typeof(OrbRewardInfo), typeof(EquipableItemRewardInfo), typeof(StatueRewardInfo), typeof(ConsumableRewardInfo), typeof(TintRewardInfo) };
        foreach (System.Type card in cards)
        {
            string field = card == typeof(EquipableItemRewardInfo) ? "equipableRewardInfo" : char.ToLower(card.Name[0]) + card.Name.Substring(1);
            Object.DestroyImmediate(((Component)Field(window, field)).gameObject);
            GameObject cardPrefab = EngineLoop.CreatePrefab(card.Name);
            cardPrefab.AddComponent<RectTransform>();
            ChestRewardInfo info = (ChestRewardInfo)cardPrefab.AddComponent(card);
            ArtDeep(info, 2);
            info.backImage.gameObject.AddComponent<CanvasGroup>();
            window.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(window, info);
        }
        return window;
    }

    /// <summary>A serialized field of _owner, its classes' private ones too.</summary>
    static object Field(object _owner, string _field)
    {
        System.Reflection.FieldInfo field = null;
        for (System.Type type = _owner.GetType(); field == null; type = type.BaseType)
            field = type.GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        return field.GetValue(_owner);
    }

    /// <summary>A HUD part of a kind more precise than its field's, in its place.</summary>
    static T Replace<T>(Component _made) where T : Component
    {
        GameObject part = new GameObject(_made.name, typeof(RectTransform));
        part.transform.SetParent(_made.transform.parent);
        Object.DestroyImmediate(_made.gameObject);
        return part.AddComponent<T>();
    }

    /// <summary>A button's localized label.</summary>
    static GameObject Label(RebornButton _button, string _key)
    {
        GameObject label = new GameObject("label");
        label.transform.SetParent(_button.transform);
        label.AddComponent<CustomLocalization>().key = _key;
        return label;
    }

    /// <summary>A reference that the game sets as it runs, not the prefab: Art's placeholder for it goes.</summary>
    static void Unset(Component _owner, string _field)
    {
        System.Reflection.FieldInfo field = _owner.GetType().GetField(_field);
        object art = field.GetValue(_owner);
        if (art != null)
            Object.DestroyImmediate(art as GameObject ?? ((Component)art).gameObject);
        field.SetValue(_owner, null);
    }
}
