using UnityEngine;
using UnityEngine.UI;

// The item windows of the city's HUD prefab (armory, storehouse, forge, merchant, an item's details) with their
// entries, buttons and inner prefabs, art blank; and the item managers' settings on the Splash scene's prefabs.
public static partial class Scenes
{
    /// <summary>The item managers' colours and sounds by rarity, one a rarity (art: white, silent).</summary>
    static void ItemManagers(PrefabForInstantiate _prefabs)
    {
        _prefabs.itemManager.colorsByRarity = _prefabs.consumableManager.colorsByRarity = new[] { Color.white, Color.white, Color.white, Color.white, Color.white, Color.white };
        _prefabs.itemManager.soundsByRarity = _prefabs.consumableManager.soundsByRarity = new AudioClip[6];
        _prefabs.itemManager.forgeWeaponDataScriptable = Resources.Load<ForgeWeaponSO>("ForgeWeaponsData");
    }

    /// <summary>The item windows, each a prefab of its own, active: a window hides itself as it wakes.</summary>
    static void ItemWindows(CityHud _hud)
    {
        // The canvas a window moves its parts to, to draw them in front of the others: shown, with the windows.
        _hud.m_hudCanvasFront.SetParent(_hud.transform.Find("WINDOWS"));
        ArmoryWindow(_hud.armoryWindow);
        StorehouseWindow(_hud.storehouseWindow);
        ItemWindow(_hud.itemDetailInfoWindow);
        ForgeWindows(_hud.forgeWindow, _hud.forgeMainItemWindow, _hud.forgeSecondaryItemWindow);
        MerchantWindows(_hud.merchantWindow, _hud.merchantPreviewWindow, _hud.merchantRewardsWindow);
        foreach (GFFWindow window in new GFFWindow[] { _hud.armoryWindow, _hud.storehouseWindow, _hud.itemDetailInfoWindow, _hud.forgeWindow, _hud.forgeMainItemWindow,
                 _hud.forgeSecondaryItemWindow, _hud.merchantWindow, _hud.merchantPreviewWindow, _hud.merchantRewardsWindow })
            window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
        // The boosters' icon on the HUD, shown while one is active: the booster's tooltip is held on it.
        _hud.activeBoostersComponent.gameObject.AddComponent<RebornButton>().gameObject.AddComponent<GFFTooltipButton>();
    }

    /// <summary>A button that pays resources: its title, time, and an icon and quantity a resource (gold, forge stones).</summary>
    static void CostButton(GFFMultiResourceButton _button)
    {
        Art(_button, 1);
        _button.buyButton.Button.targetGraphic = _button.buyButton.gameObject.AddComponent<Image>();
        Image costs = Widget<Image>(_button.buyButton, "costs");
        _button.resourceIconPairs = new[] { Widget<GFFResourceIconPair>(costs, "cost"), Widget<GFFResourceIconPair>(costs, "cost") };
        foreach (GFFResourceIconPair pair in _button.resourceIconPairs)
            Art(pair, 1);
    }

    /// <summary>
    /// The forge: the main item's slot and button, four secondary slots with their buttons, the experience bars, the
    /// forge button; the forging's art (fills, particles, materials, a slot each); the main and secondary item lists,
    /// each a scrolled grid of the slot it copies per item (a secondary one marks itself chosen) and its info bar.
    /// </summary>
    static void ForgeWindows(GFFForgeWindow _forge, GFFForgeMainItemWindow _main, GFFForgeSecondaryItemsWindow _secondary)
    {
        ArtDeep(_forge, 2);
        ForgeSlot(_forge.mainItem);
        _forge.mainItemButton.transform.SetParent(_forge.mainItem.transform);
        RebornButton[] buttons = { _forge.forgedItem1Button, _forge.forgedItem2Button, _forge.forgedItem3Button, _forge.forgedItem4Button };
        _forge.forgedItems = new System.Collections.Generic.List<GFFItemSlotBase>();
        for (int i = 0; i < buttons.Length; i++)
        {
            GFFItemSlotBase slot = Widget<GFFItemSlotBase>(_forge, "forgedItem" + (i + 1));
            ForgeSlot(slot);
            buttons[i].transform.SetParent(slot.transform);
            _forge.forgedItems.Add(slot);
        }
        _forge.forgeButtonLocalization = "_FORGE";
        // The window's prompts: to choose the item to forge, then the items to forge into it.
        _forge.initialMessage.AddComponent<CustomLocalization>().key = "FORGE_CHOOSE_MAIN_ITEM";
        _forge.selecSecondaryMessage.AddComponent<CustomLocalization>().key = "FORGE_CHOOSE_SECONDARY_ITEMS";
        CostButton(_forge.forgeButton);
        _forge.forgeButton.buyButton.name = "forgeButton";
        GFFForgeWindow.ForgeState forging = _forge.forgeState;
        forging.mainFilled = Widget<Image>(_forge, "mainFilled");
        forging.mainMaterial = new Material((Shader)null);
        forging.secondaryMaterial = new Material((Shader)null);
        forging.mainParticles = Widget<ParticleSystem>(_forge, "mainParticles");
        forging.secondaryFilled = new System.Collections.Generic.List<Image>();
        forging.secondaryParticles = new ParticleSystem[4];
        forging.secondaryParticlesArrow = new System.Collections.Generic.List<ParticleSystem>();
        for (int i = 0; i < 4; i++)
        {
            forging.secondaryFilled.Add(Widget<Image>(_forge.forgedItems[i], "filled"));
            forging.secondaryParticles[i] = Widget<ParticleSystem>(_forge.forgedItems[i], "particles");
            forging.secondaryParticlesArrow.Add(Widget<ParticleSystem>(_forge.forgedItems[i], "arrowParticles"));
        }
        foreach (GFFForgeItemBaseWindow list in new GFFForgeItemBaseWindow[] { _main, _secondary })
        {
            Art(list, 1);
            // The forge that opens a list is handed over as it opens.
            Object.DestroyImmediate(list.forgeWindow.gameObject);
            list.forgeWindow = null;
            ScrollRect scroll = Widget<ScrollRect>(list, "scroll");
            list.scrollRect.SetParent(scroll.transform);
            Object.DestroyImmediate(list.template.gameObject);
            list.template = list == _main ? Widget<GFFForgeItemBase>(list.scrollRect, "item") : Widget<GFFForgeSecondaryItem>(list.scrollRect, "item");
            ItemSlot(list.template, scroll);
            list.template.notSelectable.AddComponent<Text>().gameObject.AddComponent<CustomLocalization>();
            list.template.gameObject.SetActive(false);
        }
        ArtDeep(_secondary.bar, 2);
        _secondary.bar.costTemplate.transform.SetParent(_secondary.bar.infoBar.transform);
    }

    /// <summary>
    /// The merchant: a column of chests bought with hard coins, each chest's button with its price, timer and skip
    /// (its chest and content as data: src/Resources/Merchant); the preview of a chest with its buy button and
    /// guaranteed items; the window where the bought chest is touched open and its rewards shown to claim.
    /// </summary>
    static void MerchantWindows(MerchantWindow _merchant, MerchantRewardPreviewWindow _preview, MerchantRewardsWindow _rewards)
    {
        // The columns in the order the merchant's lesson reads them: the challenge tokens' chests, the multiplayer
        // tokens', then the hard coins'.
        _merchant.chestColumns = new System.Collections.Generic.List<MerchantChestColumn>
        {
            MerchantColumn(_merchant, "challengeChests", "Merchant/ChallengeTokensChest", ResourceTypes.TOKEN_CHALLENGE_WOOD),
            MerchantColumn(_merchant, "multiplayerChests", "Merchant/MultiplayerTokensChest", ResourceTypes.TOKEN_MULTIPLAYER_WOOD),
            MerchantColumn(_merchant, "hardCoinChests", "Merchant/HardCoinsChest", ResourceTypes.HARD_COIN),
        };

        Art(_preview, 2);
        Unset(_preview, "chestRewardGenerator");
        _preview.rarityChancesInfo = System.Array.ConvertAll(new[] { "LOW", "MID", "HIGH" }, size => new MerchantRewardPreviewWindow.RarityChancesInfo { infoKey = "MERCHANT_CHANCES_" + size });
        CostButton(_preview.buyButton);
        _preview.buyButton.buyButton.name = "buyButton";
        Frame(_preview.chestRenderTexture);
        Art(_preview.guaranteeItemsTemplate, 1);
        _preview.guaranteeItemsTemplate.gameObject.SetActive(false);

        ArtDeep(_rewards, 2);
        foreach (string made in new[] { "chestControllerInstance", "chestRewardsWindowInstance", "chestRewardsWindowPrefab" })
            Unset(_rewards, made);
        Unset(_rewards.chestLoaderHelper, "defaultChest");
        _rewards.chestRewardsWindowPrefab = ChestRewardsWindowPrefab();
        _rewards.chestLoaderHelper.defaultChest = Resources.Load<ChestController>("Chests/Chest");
        Frame(_rewards.chestLoaderHelper.renderTextureImageForChest);
        _rewards.rewardsLeftLabel.transform.SetParent(Mark(_rewards, "rewardsLeft"));
        _rewards.touchToOpenMsg.AddComponent<CanvasGroup>();
    }

    /// <summary>A forge bar: one coloured segment a forge level, the first standing, the others copied.</summary>
    static void ForgeBar(GFFForgeItemDetailBar _bar)
    {
        _bar.firsElement.AddComponent<GradientV2>();
        _bar.template.AddComponent<GradientV2>();
    }

    /// <summary>Five stars, one lit a rarity.</summary>
    static void Stars(RarityStars _stars)
    {
        _stars.gameObject.AddComponent<RectTransform>();
        _stars.rarityStars = new Image[5];
        for (int i = 0; i < 5; i++)
            _stars.rarityStars[i] = Widget<Image>(_stars, "star");
    }

    /// <summary>A part of _parent named _name holding a T, as a UI object.</summary>
    static T Widget<T>(Component _parent, string _name) where T : Component
    {
        GameObject part = new GameObject(_name, typeof(RectTransform));
        part.transform.SetParent(_parent.transform);
        return typeof(T) == typeof(RectTransform) ? part.GetComponent<T>() : part.AddComponent<T>();
    }

    /// <summary>A button the player touches, named _name: its image, and a Button that a RebornButton reports.</summary>
    static RebornButton Button(Component _parent, string _name)
    {
        RebornButton button = Widget<RebornButton>(_parent, _name);
        button.Button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>A grid window's tabs, one button a category (the active one is chosen as it opens).</summary>
    static RebornButton[] Tabs(GFFGridWindow _window, params string[] _names)
    {
        Object.DestroyImmediate(_window.activeButton.gameObject);
        _window.activeButton = null;
        return System.Array.ConvertAll(_names, name => Button(_window, name));
    }

    /// <summary>A rendered picture's frame: its loading image and the raw image the picture shows in.</summary>
    static void Frame(Component _picture)
    {
        _picture.gameObject.AddComponent<RectTransform>();
        Widget<Image>(_picture, "loading");
        Widget<RawImage>(_picture, "picture");
    }

    /// <summary>A thumbnail's frame, hidden as it scrolls away.</summary>
    static void Thumb(Thumbnail _icon, ScrollRect _scroll)
    {
        Frame(_icon);
        if (_scroll != null)
            _icon.gameObject.AddComponent<ScrollAutoHideElement>().scroll = _scroll;
    }

    /// <summary>An item's slot in a grid: its texts, images, info button and thumbnail (the item it shows is set at run time).</summary>
    static void ItemSlot(GFFSlotUI _slot, ScrollRect _scroll)
    {
        Art(_slot, 1);
        foreach (GenericItemPrefab shown in _slot.GetComponentsInChildren<GenericItemPrefab>(true))
            Object.DestroyImmediate(shown.gameObject);
        Thumb(_slot.icon, _scroll);
        _slot.infoButton.gameObject.AddComponent<Image>();
        _slot.disabledText.gameObject.AddComponent<CustomLocalization>();
    }

    /// <summary>A slot of the forge: the item it shows (thumbnail, texts, info button) inside its content, which an emptied slot hides.</summary>
    static void ForgeSlot(GFFItemSlotBase _slot)
    {
        ItemSlot(_slot, null);
        foreach (Component part in new Component[] { _slot.icon, _slot.level, _slot.rang, _slot.forgeLevel, _slot.value, _slot.infoButton })
            part.transform.SetParent(_slot.content.transform);
    }

    /// <summary>An empty slot of a grid, locked or not: a prefab of its own.</summary>
    static GFFEmptySlot EmptySlot(string _name)
    {
        GFFEmptySlot empty = EngineLoop.CreatePrefab(_name).AddComponent<GFFEmptySlot>();
        Art(empty, 1);
        Thumb(empty.icon, null);
        return empty;
    }

    /// <summary>The armory: its two tabs (items, items to recover), its scrolled grid and the slot it fills per item.</summary>
    static void ArmoryWindow(GFFArmoryWindow _window)
    {
        _window.buttons = Tabs(_window, "ITEMS", "RECOVER");
        ScrollRect scroll = Widget<ScrollRect>(_window, "scroll");
        _window.scrollRect.SetParent(scroll.transform);
        _window.gridTransform.SetParent(_window.scrollRect);
        _window.capacity.gameObject.AddComponent<CustomLocalization>().key = "ARMORY_CAPACITY";
        _window.emptyPrefab = EmptySlot("ArmoryEmptySlot");
        _window.filledTemplate.armoryWindow = _window;
        ItemSlot(_window.filledTemplate, scroll);
        _window.filledTemplate.transform.SetParent(_window.gridTransform);
        _window.filledTemplate.gameObject.SetActive(false);
    }

    /// <summary>
    /// The storehouse: its two tabs, its scrolled grid, the slot it fills per consumable (a booster's sell and use
    /// buttons, a consumable's sell button) and the window that asks before a booster replaces an active one.
    /// </summary>
    static void StorehouseWindow(GFFStorehouseWindow _window)
    {
        _window.buttons = Tabs(_window, "ITEMS", "RECOVER");
        ScrollRect scroll = _window.scrollRect.gameObject.AddComponent<ScrollRect>();
        _window.gridTransform.SetParent(_window.scrollRect);
        _window.capacity.gameObject.AddComponent<CustomLocalization>().key = "STOREHOUSE_CAPACITY";
        _window.emptyPrefab = EmptySlot("StorehouseEmptySlot");
        GFFConsumableStorehouseSlotBase slot = _window.filledTemplate;
        ItemSlot(slot, scroll);
        slot.boosterBackGroundImage.gameObject.AddComponent<RectTransform>();
        foreach (Component part in new Component[] { slot.useButton, slot.sellBoosterButton, slot.cosumanbleBoosterPrice })
            part.transform.SetParent(slot.BoosterButtonSection.transform);
        foreach (Component part in new Component[] { slot.sellButton, slot.tryUseConsumableButton, slot.cosumanblePrice })
            part.transform.SetParent(slot.ConsumableButtonSection.transform);
        slot.transform.SetParent(_window.gridTransform);
        slot.gameObject.SetActive(false);

        GFFStorehouseConflictWindow conflict = _window.boosterConflictWindow;
        Art(conflict, 1);
        Call(Button(conflict, "useBoosterButton"), conflict, "UseBooster");
        Call(Button(conflict, "cancelButton"), conflict, "Close");
        conflict.gameObject.SetActive(false);
    }

    /// <summary>A button that calls _method on _target, as its prefab says.</summary>
    static void Call(RebornButton _button, MonoBehaviour _target, string _method)
    {
        PrefabCall call = _button.gameObject.AddComponent<PrefabCall>();
        call.target = _target;
        call.method = _method;
    }

    /// <summary>An item's details: its texts, stat rows, rarity stars, forge bars and lock button.</summary>
    static void ItemWindow(GFFItemWindow _window)
    {
        Art(_window, 2);
        _window.scriptableWeaponsData = Resources.Load<ForgeWeaponSO>("ForgeWeaponsData");
        _window.starsBaseWidth = new int[6];
        foreach (MonoBehaviour part in new MonoBehaviour[] { _window.defaultStatDetail, _window.maxStatDetail, _window.expBar, _window.forgeBar })
            Art(part, 1);
        _window.maxStatDetail.transform.SetParent(_window.maxLevelGroup.transform);
        ForgeBar(_window.forgeBar);
        Stars(_window.rarityStars);
        Stars(_window.rarityStarsConsumable);
        Frame(_window.itemImg);
    }

    /// <summary>
    /// A gladiator's equipment in his window: the slots (each its selection mark and item thumbnail) and the list a
    /// slot opens of the armory's items it takes, the entry it copies per item (its equipped mark and power arrow).
    /// </summary>
    static void FighterItems(CityHud _hud)
    {
        FighterDetailView view = _hud.FighterWindow.fighterView.fighterView;
        FighterDetailSlot[] slots = { view.helmetItem, view.leftItem, view.rightItem, view.utility0Item, view.utility1Item };
        SlotType[] types = { SlotType.Head, SlotType.LeftWeapon, SlotType.RightWeapon, SlotType.Utility1, SlotType.Utility2 };
        for (int i = 0; i < slots.Length; i++)
        {
            Art(slots[i], 1);
            SetField(slots[i], "slotType", types[i]);
            slots[i].btn.Button.targetGraphic = slots[i].btn.gameObject.AddComponent<Image>();
        }
        FighterDetailItemsOverlay list = view.itemsOverlay;
        Art(list, 1);
        ScrollRect scroll = list.scrollFitter.GetComponent<ScrollRect>();
        scroll.content = list.scrollRect;
        list.scrollRect.SetParent(scroll.transform);
        Art(list.defaultItem, 1);
        ItemSlot(list.defaultItem, scroll);
        list.defaultItem.equippedText.AddComponent<Text>().gameObject.AddComponent<CustomLocalization>().key = "EQUIPPED";
        list.defaultItem.transform.SetParent(list.scrollRect);
        list.gameObject.SetActive(false);
    }

    /// <summary>A column of the merchant's: a chest (its data _chest) whose button is named after the column, and the bar of what pays it.</summary>
    static MerchantChestColumn MerchantColumn(MerchantWindow _merchant, string _name, string _chest, ResourceTypes _paidWith)
    {
        MerchantChestColumn column = Widget<MerchantChestColumn>(_merchant.scroolContent, _name);
        MerchantChestButton chest = Widget<MerchantChestButton>(column, "chest");
        Art(chest, 1);
        Unset(chest, "chestRewardGenerator");
        chest.chestRewardGenerator = Resources.Load<MerchantRewardGenerator>(_chest);
        chest.alwaysShowMerchantPreviewWindow = true;
        if (_paidWith != ResourceTypes.HARD_COIN)
            chest.chestButton.name = _name.Replace("Chests", "ChestButton");
        Art(chest.price, 1);
        ArtDeep(chest.buyHardButton, 2);
        MerchantResourcesBarUpdate bar = Widget<MerchantResourcesBarUpdate>(column, _paidWith == ResourceTypes.HARD_COIN ? "hardCoins" : "tokens");
        Art(bar, 1);
        bar.type = _paidWith;
        column.chestButtons = new System.Collections.Generic.List<MerchantChestButton> { chest };
        column.resources = new System.Collections.Generic.List<MerchantResourcesBarUpdate> { bar };
        return column;
    }

    /// <summary>
    /// The item buildings' lessons, stages of the city's tutorial: the merchant unlocked by tokens, the armory's build,
    /// the forge's first forging and the storehouse's first booster once built, the advice when consumables or orbs
    /// come before their building.
    /// </summary>
    static void ItemLessons()
    {
        Tutorial lessons = Object.FindObjectOfType<Tutorial>();
        MerchantTutorial merchant = ScriptableObject.CreateInstance<MerchantTutorial>();
        merchant.numberOfTokensToAdd = 1;
        merchant.removeTordoParticles = EngineLoop.CreatePrefab("removeTordoParticles");
        merchant.removeTordoParticles.AddComponent<ParticleSystem>();
        merchant.dialogs = Dialogs("MERCHANT_TUTORIAL");
        ArmoryTutorial armory = ScriptableObject.CreateInstance<ArmoryTutorial>();
        armory.armory = Resources.Load<Armory>("Buildings/Logic/Armory");
        armory.buildingConstructionTab = 0;
        armory.dialogs = Dialogs("ARMORY_TUTORIAL");
        // The forge's first forging: a gladius raised with four spathas the lesson lends.
        ForgeTutorial forge = ScriptableObject.CreateInstance<ForgeTutorial>();
        forge.mainItem = new EquipableItemData("EquipableItems/ONEHAND/Gladius");
        forge.secondaryItems = System.Array.ConvertAll(new int[4], _ => new EquipableItemData("EquipableItems/ONEHAND/Spatha"));
        forge.dialogs = Dialogs("FORGE_TUTORIAL_INTRO", "FORGE_TUTORIAL_MAIN_ITEM", "FORGE_TUTORIAL_SECONDARY_ITEMS", "FORGE_TUTORIAL_FORGE");
        StoreHouseTutorial storehouse = ScriptableObject.CreateInstance<StoreHouseTutorial>();
        storehouse.defaultItemPrefabIfEmpty = Resources.Load<ConsumableItemPrefab>("Consumables/XPBooster");
        storehouse.dialogs = Dialogs("STOREHOUSE_TUTORIAL_INTRO", "STOREHOUSE_TUTORIAL_BOOSTER");
        ConsumibleCollectedAdviceTutorial consumables = ScriptableObject.CreateInstance<ConsumibleCollectedAdviceTutorial>();
        consumables.dialogs = Dialogs("CONSUMABLES_ADVICE_TUTORIAL");
        OrbsAdviceTutorial orbs = ScriptableObject.CreateInstance<OrbsAdviceTutorial>();
        orbs.dialogs = Dialogs("ORBS_ADVICE_TUTORIAL");
        lessons.stages.AddRange(new TutorialConsumableStage[] { merchant, armory, forge, storehouse, consumables, orbs });
    }
}

/// <summary>
/// A button's call that its prefab holds (a persistent listener): the button calls the method of that name on its
/// target, with its parameters' default values (none for a parameter with no default), in the prefab and in each copy
/// of it, each time it is shown (a hidden RebornButton drops its button's listeners).
/// </summary>
public class PrefabCall : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;

    void OnEnable()
    {
        System.Reflection.MethodInfo call = target.GetType().GetMethod(method);
        GetComponent<Button>().onClick.AddListener(() => call.Invoke(target, System.Array.ConvertAll(call.GetParameters(), parameter => parameter.HasDefaultValue ? parameter.DefaultValue : null)));
    }
}
