using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The gladiators' windows of the City HUD prefab (hiring, presentation, the residence's list, a fighter's window and
// the buildings' windows), their entries and inner prefabs, art blank; and the city's tutorial that hires the first
// gladiator (see Scenes.cs).
public static partial class Scenes
{
    /// <summary>The gladiators' windows of the HUD prefab, as its asset holds them.</summary>
    static void GladiatorWindows(CityHud _hud)
    {
        // The hiring window: the statues it shows in turn (their icons blank) and a card for each class's unlock group.
        GladiatorsHiringWindow hiring = _hud.gladiatorHiringWindow;
        ArtDeep(hiring, 3);
        SetField(hiring, "statues", new System.Collections.Generic.List<StatueSO> { Resources.Load<StatueSO>("Statues/BronzeStatue"), Resources.Load<StatueSO>("Statues/Fighter_Statue_Silver") });
        SetField(hiring, "statueIcons", new System.Collections.Generic.List<Sprite> { null, null });
        FighterTypeUnlockSO unlocks = Resources.Load<FighterTypeUnlockSO>("Fighters/FighterTypeUnlocks");
        SetField(hiring, "fighterTypesUnlocks", unlocks);
        SetField(hiring, "gladiatorsType", unlocks.unlockGroups.Select(group => Card<GladiatorUnlockedUI>(hiring, group.unlockGroup.ToString())).ToList());

        // A class's preview (a card's info button): a slot for each skill its look may learn, its best and worst stats.
        PreviewGladiatorWindow preview = _hud.previewGladiatorWindow;
        ArtDeep(preview, 3);
        Transform skillSlots = ((GameObject)typeof(PreviewGladiatorWindow).GetField("gladiatorSkills", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(preview)).transform;
        SetField(preview, "gladiatorSkillsTemplates", ActiveSkills.Concat(PassiveSkills).Select(skill => Card<FighterDetailSkill>(skillSlots, "skill")).ToList());
        foreach (string stat in new[] { "bestStat", "worstStat" })
            SetField(preview, stat, new PreviewGladiatorWindow.StatInfo { statDesc = Widget<UnityEngine.UI.Text>(preview, stat), statImage = Widget<UnityEngine.UI.Image>(preview, stat + "Image") });

        // The presentation of a new gladiator: its steps (states) and their parts, five rarity stars, its skill slots.
        GladiatorPresentationWindow presentation = _hud.gladiatorPresentationWindow;
        presentation.gameObject.AddComponent<CanvasGroup>();
        // Its share button shares a screenshot of it (NativeShare, on the window).
        presentation.gameObject.AddComponent<NativeShare>();
        ArtDeep(presentation, 4);
        States(presentation);
        presentation.stars = Enumerable.Range(0, 5).Select(i => Mark(Mark(presentation, "star" + i), "on").gameObject.AddComponent<UnityEngine.UI.Image>().transform.parent.gameObject).ToArray();
        presentation.firstPartState.starAppearSounds = presentation.stars.Select(star => AudioClip.Create(star.name, 1, 1, 44100, false)).ToArray();
        presentation.activeSkillsSlots = Enumerable.Range(0, 2).Select(i => Mark(presentation, "activeSkillSlot" + i).gameObject).ToArray();
        presentation.passiveSkillsSlots = Enumerable.Range(0, 3).Select(i => Mark(presentation, "passiveSkillSlot" + i).gameObject).ToArray();
        presentation.m_objectsToFrontCanvas = new Transform[0];
        Mark(presentation.statTemplate, "parent");
        foreach (Component faded in new Component[] { presentation.openStatueState.darkBackground, presentation.openStatueState.renderTextureImage,
                 presentation.firstPartState.renderTextureImage, presentation.fighterThumbnail, presentation.rightContent.transform })
            faded.gameObject.AddComponent<CanvasGroup>();
        presentation.firstPartState.originalTopBloodMaterial = presentation.firstPartState.originalBottomBloodMaterial = new Material((Shader)null);

        // A gladiator's window: its views (states), each down to the parts their scripts fill.
        FighterWindow fighter = _hud.FighterWindow;
        ArtDeep(fighter, 2);
        States(fighter, 4);
        // Its level up view: the stats it compares, the buttons that pay the training building for the level up.
        FighterPromoteView promote = fighter.promoteView.promoteView;
        promote.statsToShow = new[] { StatType.ATTACK, StatType.DAMAGE, StatType.DEFENSE, StatType.ARMOR, StatType.HEALTH };
        CostButton(promote.multiResourcesButtonInstance);
        CostButton(promote.heroesPackagesButton);
        promote.levelUpDarkBackground.material = new Material((Shader)null);
        FighterDetailView view = fighter.fighterView.fighterView;
        Group(view.cantPromoteError);
        // Its skills' slots, two active and three passive: a learned skill shows in the first empty one.
        SkillsRevealController reveal = view.skillsRevealController;
        reveal.m_activeSkillSlots = Enumerable.Range(0, 2).Select(i => Card<FighterDetailSkill>(reveal, "activeSkill" + i)).ToArray();
        reveal.m_passiveSkillSlots = Enumerable.Range(0, 3).Select(i => Card<FighterDetailSkill>(reveal, "passiveSkill" + i)).ToArray();
        // Its item slots, each the slot of the gladiator's it shows.
        foreach (var slot in new[] { (view.helmetItem, SlotType.Head), (view.leftItem, SlotType.LeftWeapon), (view.rightItem, SlotType.RightWeapon),
                 (view.utility0Item, SlotType.Utility1), (view.utility1Item, SlotType.Utility2) })
            SetField(slot.Item1, "slotType", slot.Item2);
        // Its consumables' list: the entry it copies for each, in a scroll view.
        FighterDetailConsumablesOverlay consumablesList = view.consumableOverlay;
        GameObject scroll = new GameObject("scroll", typeof(RectTransform));
        scroll.transform.SetParent(consumablesList.transform);
        scroll.AddComponent<UnityEngine.UI.ScrollRect>().content = consumablesList.scrollRect;
        consumablesList.scrollRect.SetParent(scroll.transform);
        consumablesList.defaultItem.transform.SetParent(consumablesList.scrollRect);

        // The residence's list of gladiators: the entry it copies for each gladiator or empty place.
        GFFUserFightersWindow residence = _hud.userFightersWindow;
        ArtDeep(residence, 4);
        List(residence.scroll, residence.defaultInfo);
        residence.defaultInfo.gladiatorThumb.gameObject.AddComponent<ScrollAutoHideElement>();
        // A gladiator's place shows its parts, an empty place its own.
        AvailableGladiatorInfo entry = residence.defaultInfo;
        foreach (Component part in new Component[] { entry.weaponBadge, entry.expSlider, entry.gladiatorClassImg, entry.gladiatorNameTxt, entry.gladiatorThumb,
                 entry.healthSlider, entry.levelUpBadge.transform, entry.powerTxt, entry.rankLvlTxt, entry.statusImg, entry.statusTxt })
            part.transform.SetParent(entry.availableGrp.transform);
        // Only an action building's list (infirmary, training) tells its building's bonus.
        Object.DestroyImmediate(residence.bonusText.gameObject);

        // The heroes' residence: a card a hero, copied from its template, whose buttons pay the hero's unlock.
        HeroesResidenceWindow heroes = _hud.heroesResidenceWindow;
        ArtDeep(heroes, 3);
        heroes.garbage = new List<GameObject>();
        heroes.comingSoonTemplates = new List<GameObject>();
        heroes.template.disableImagesWhenLocked = new List<UnityEngine.UI.Image>();
        CostButton(heroes.template.unlockButton);
        CostButton(heroes.template.getItButton);

        // The skill selection: a card for each skill offered, copied from the one in its content.
        SkillSelectionWindow skills = _hud.skillSelectionWindow;
        skills.gameObject.AddComponent<CanvasGroup>();
        skills.gameObject.AddComponent<Canvas>();
        ArtDeep(skills, 3);
        skills.originalSkillInfo.transform.SetParent(skills.contentParent);
        skills.originalSkillInfo.gameObject.AddComponent<CanvasGroup>();
        skills.m_gameObjectsToEnableInPreview = new[] { skills.m_previewModeCloseButton.gameObject, skills.m_previewUserIsVIP };

        // The infirmary's and the training buildings' lists: the row each copies for a gladiator, and an empty place.
        GFFInfirmaryWindow infirmary = _hud.infirmaryWindow;
        ArtDeep(infirmary, 3);
        GFFGladiatorInfirmaryInfo infirmaryRow = Row<GFFGladiatorInfirmaryInfo>(infirmary, infirmary.defaultInfo);
        infirmary.emptyInfo.transform.SetParent(infirmaryRow.transform.parent);
        ProgressBar(infirmaryRow.healingBar);
        Within(infirmaryRow.healingGrp, infirmaryRow.healingBar, infirmaryRow.hardButton);
        Within(infirmaryRow.needHealingGrp, infirmaryRow.lifeBar, infirmaryRow.lifePercentTxt);
        infirmary.emptyInfo.gameObject.SetActive(false);
        GFFTrainingWindow training = _hud.trainingWindow;
        ArtDeep(training, 3);
        GFFGladiatorTrainingInfo trainingRow = Row<GFFGladiatorTrainingInfo>(training, training.defaultInfo);
        training.emptyInfo.transform.SetParent(trainingRow.transform.parent);
        ProgressBar(trainingRow.TrainingBar);
        Within(trainingRow.trainingGrp, trainingRow.TrainingBar, trainingRow.hardButton);
        training.emptyInfo.gameObject.SetActive(false);
        Group(trainingRow.goldToTrainTxt);
        Group(trainingRow.timeToTrainTxt);

        // The HUD's canvas is seen by its own camera (orthographic), which places the panels that float over a building
        // and which the thumbnails measure their frames with.
        _hud.tag = "HudCamera";
        Canvas canvas = _hud.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = _hud.hudCamera;
        _hud.hudCamera.orthographic = true;

        // The HUD's build and map buttons show from the start; the city's tutorials hide them while they need it.
        _hud.buildButton.gameObject.SetActive(true);
        _hud.mapButton.gameObject.SetActive(true);

        // The window where a name is written stands over the window it is opened from (a pop-up), which stays open.
        _hud.writeNameWindow.popUpWindow = true;

        // The HUD's front canvas, where the presentation brings the windows it shows over itself (naming, skills).
        _hud.m_hudCanvasFront.gameObject.SetActive(true);

        // The windows are prefabs of their own, active: each hides itself as it wakes, until it is opened.
        foreach (GFFWindow window in new GFFWindow[] { hiring, preview, heroes, presentation, fighter, residence, infirmary, training, skills })
        {
            Widgets(window);
            Rects(window.transform);
            window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
            window.gameObject.SetActive(true);
        }
    }

    /// <summary>A window's steps (its FSM states, serialized in the window): each made, and its parts given art under the window.</summary>
    static void States(Component _window, int _depth = 1)
    {
        foreach (System.Reflection.FieldInfo field in _window.GetType().GetFields().Where(field => typeof(FSM.FSMState).IsAssignableFrom(field.FieldType)))
        {
            if (field.GetValue(_window) == null)
                field.SetValue(_window, System.Activator.CreateInstance(field.FieldType));
            object state = field.GetValue(_window);
            // Its owner is the window, which it finds as it starts.
            foreach (System.Reflection.FieldInfo owner in state.GetType().GetFields().Where(owner => owner.FieldType.IsInstanceOfType(_window)))
                owner.SetValue(state, _window);
            StateArt(_window, state);
            foreach (System.Reflection.FieldInfo part in state.GetType().GetFields().Where(part => part.GetValue(state) is MonoBehaviour && !part.FieldType.IsInstanceOfType(_window)))
                ArtDeep((MonoBehaviour)part.GetValue(state), _depth);
            foreach (System.Reflection.FieldInfo place in state.GetType().GetFields().Where(place => place.FieldType == typeof(Transform) && place.GetValue(state) as Transform == null))
                place.SetValue(state, Mark(_window, place.Name));
        }
    }

    /// <summary>
    /// The rows of a window's widgets: a button's image, a rarity's five stars, a thumbnail's or a render's loading ring and picture. A building or a
    /// gladiator a window points at is the city's, set as it opens: not art, nor is the window a part points back at.
    /// </summary>
    static void Widgets(Component _window)
    {
        foreach (AbstractEntity entity in _window.GetComponentsInChildren<AbstractEntity>(true))
            Object.DestroyImmediate(entity.gameObject);
        // A part's reference to the window it is part of is that window, found as it opens.
        foreach (Component copy in _window.GetComponentsInChildren(_window.GetType(), true).Where(copy => copy != _window))
            Object.DestroyImmediate(copy.gameObject);
        foreach (RarityStars stars in _window.GetComponentsInChildren<RarityStars>(true).Where(stars => stars.rarityStars == null || stars.rarityStars.Length == 0))
            stars.rarityStars = Enumerable.Range(0, 5).Select(i => Mark(stars, "star" + i).gameObject.AddComponent<UnityEngine.UI.Image>()).ToArray();
        foreach (RebornButton button in _window.GetComponentsInChildren<RebornButton>(true).Where(button => button.GetComponent<UnityEngine.UI.Image>() == null))
            button.gameObject.AddComponent<UnityEngine.UI.Image>();
        foreach (Thumbnail thumbnail in _window.GetComponentsInChildren<Thumbnail>(true))
        {
            Mark(thumbnail, "loading").gameObject.AddComponent<UnityEngine.UI.Image>();
            Mark(thumbnail, "picture").gameObject.AddComponent<UnityEngine.UI.RawImage>();
        }
        foreach (RenderTextureImage render in _window.GetComponentsInChildren<RenderTextureImage>(true))
        {
            Mark(render, "loading").gameObject.AddComponent<UnityEngine.UI.Image>();
            Mark(render, "texture").gameObject.AddComponent<UnityEngine.UI.RawImage>();
        }
    }

    /// <summary>The row (a T on _row, with its art) a building's list copies for each gladiator, in its scroll view.</summary>
    static T Row<T>(GFFGladiatorsActionWindow _window, GameObject _row) where T : GFFGladiatorActionInfo
    {
        T row = _row.AddComponent<T>();
        ArtDeep(row, 3);
        row.iconGladiator.gameObject.AddComponent<ScrollAutoHideElement>();
        List(_window.scroll, row);
        return row;
    }

    /// <summary>A row's bar, a task's progress bar (its two task icons, the second in a group its script shows).</summary>
    static void ProgressBar(UnityEngine.UI.Slider _slider)
    {
        GFFProgressBar bar = _slider.gameObject.AddComponent<GFFProgressBar>();
        bar.mySlider = _slider;
        ArtDeep(bar, 2);
        Group(bar.icon2);
    }

    /// <summary>Parts inside the group their script shows and hides.</summary>
    static void Within(GameObject _group, params Component[] _parts)
    {
        foreach (Component part in _parts)
            part.transform.SetParent(_group.transform);
    }

    /// <summary>A part inside a group of its own, which its script shows and hides.</summary>
    static void Group(Component _part)
    {
        Transform group = Mark(_part.transform.parent, _part.name + "Group");
        _part.transform.SetParent(group);
    }

    /// <summary>A scroll view's content, holding the entry a window copies for each row.</summary>
    static void List(UnityEngine.UI.ScrollRect _scroll, Component _entry)
    {
        GameObject content = new GameObject("content", typeof(RectTransform));
        content.transform.SetParent(_scroll.transform);
        _scroll.content = (RectTransform)content.transform;
        _entry.transform.SetParent(content.transform);
    }

    /// <summary>A UI object's tree: each object a RectTransform, as a canvas's objects are.</summary>
    static void Rects(Transform _ui)
    {
        Dictionary<Transform, GameObject> places = _ui.GetComponentsInChildren<Transform>(true).Where(child => !(child is RectTransform)).ToDictionary(child => child, child => child.gameObject);
        foreach (GameObject place in places.Values)
            place.AddComponent<RectTransform>();
        // A part's place (a field of type Transform) is its object's new transform.
        foreach (MonoBehaviour part in _ui.GetComponentsInChildren<MonoBehaviour>(true))
            foreach (System.Reflection.FieldInfo field in part.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Where(field => field.FieldType == typeof(Transform)))
            {
                object place = field.GetValue(part);
                if (place != null && places.ContainsKey((Transform)place))
                    field.SetValue(part, places[(Transform)place].transform);
            }
    }

    /// <summary>An entry of _window named _name, holding a T and its art.</summary>
    static T Card<T>(Component _window, string _name) where T : MonoBehaviour
    {
        T card = Mark(_window, _name).gameObject.AddComponent<T>();
        ArtDeep(card, 3);
        return card;
    }

    static readonly string[] ActiveSkills = { "Lunge", "Cleave", "Bash", "Sweep" };
    static readonly string[] PassiveSkills = { "Toughness", "Vigor", "Focus", "Grit", "Swiftness", "Resolve" };

    /// <summary>
    /// The Splash scene's gladiator tables: which classes a statue gives at which headquarters level (Resources
    /// Fighters/FighterTypeUnlocks), the loot tables a new gladiator's class, rarity, look and skills are drawn from,
    /// and the skills each class's look may learn.
    /// </summary>
    static void Gladiators(GameFSM _game)
    {
        FighterManager fighters = _game.prefabs.gladiatorManager;
        // Its serialized settings (Resources Fighters/FighterManager): a gladiator's price in hard coins by rarity.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/FighterManager").text, fighters);
        fighters.fighterTypeUnlockTable = Resources.Load<FighterTypeUnlockSO>("Fighters/FighterTypeUnlocks");
        // What a gladiator unlocks at each level: its skills' places and its item slots.
        fighters.commonUnlocksTable = Resources.Load<UnlocksTableSO>("Fighters/CommonUnlocks");
        // The heroes, and what a hero's level ups cost in packages.
        fighters.heroesUnlocks = Resources.Load<HeroFightersUnlocks>("Fighters/HeroesUnlocks");
        LootTable<StaticLootTable>("LootTables/InitialTable/FighterClassTable", fighters.fighterTypeUnlockTable.unlockGroups.Select(group => group.unlockGroup.ToString()).ToArray());
        LootTable<StaticLootTable>("LootTables/Rarity/GladiatorRarityLootTable", "1", "2", "3");
        LootTable<AutoStaticLootTable>("LootTables/AutoLootTableGladiators", "Gladiator");
        StaticLootTable active = LootTable<AutoStaticLootTable>("LootTables/AutoLootTableActiveSkills", ActiveSkills);
        StaticLootTable passive = LootTable<AutoStaticLootTable>("LootTables/AutoLootTablePassiveSkills", PassiveSkills);
        foreach (FighterManager.CharacterInfo look in fighters.gladiatorTypesArray.SelectMany(type => type.prefabsCollection))
        {
            look.availableActiveSkills = active.itemList.ToList();
            look.availablePassiveSkills = passive.itemList.ToList();
        }
        // A gladiator's sounds in the city (Resources Sounds/Gladiator/CitySounds, named in its look's prefab): a silent clip each.
        FXHitContainerCity sounds = EngineLoop.CreatePrefab("CitySounds").AddComponent<FXHitContainerCity>();
        foreach (System.Reflection.FieldInfo field in typeof(FXHitContainerCity).GetFields().Where(field => field.FieldType == typeof(AudioClip[])))
            field.SetValue(sounds, new[] { AudioClip.Create(field.Name, 1, 1, 44100, false) });
        Resources.Add("Sounds/Gladiator/CitySounds", sounds.gameObject);
        // Each class's default weapons, which a gladiator shows while its hands are empty (Resources Items/Default); its window's weapon slot, the right hand's.
        foreach (FighterManager.GladiatorClass type in fighters.gladiatorTypesArray)
        {
            type.defaultRightWeapon = "Items/Default/" + (type.gladiatorType == FighterTypes.SWORD_SHIELD ? "Sword" : type.gladiatorType == FighterTypes.DUAL_WEAPON ? "Blades"
                : type.gladiatorType == FighterTypes.TWO_HANDED ? "Axe" : "Spear");
            type.defaultLeftWeapon = type.gladiatorType == FighterTypes.SWORD_SHIELD ? "Items/Default/Shield" : "";
            // Its weapon is held in the right hand: the slot a gladiator's window and tooltip show.
            type.catchingType = WeaponCatchingTypes.RIGHT_ONLY;
        }
        GFFEquipableItemManager items = (GFFEquipableItemManager)_game.prefabs.itemManager;
        items.weaponsList = items.weaponsList ?? new EquipableItemPrefab[0];
        items.helmetsList = items.helmetsList ?? new EquipableItemPrefab[0];
        items.utils1List = items.utils1List ?? new EquipableItemPrefab[0];
        items.utils2List = items.utils2List ?? new EquipableItemPrefab[0];
        items.scrapList = items.scrapList ?? new EquipableItemPrefab[0];
        items.specialWeapons = items.specialWeapons ?? new EquipableItemPrefab[0];
        // The heroes' tokens, a hero's price: resources without a storage cap, which hard coins buy (a hero's "get it now").
        _game.prefabs.resourcesManager.resourceOptions = _game.prefabs.resourcesManager.resourceOptions.Concat(new[] { ResourceTypes.XENA_TOKEN, ResourceTypes.LEONIDAS_HERO_TOKEN }
            .Select(type => (ResourcesOptions<ResourceTypes>)new GFFResourceOptions { type = type, isConvertible = true, hardCoinConversion = new ResourcesHCStepEquation { steps = Steps(1, 1, 100, 20) } })).ToArray();
        // The pair of skills the first level up offers while a tutorial runs.
        SetField(fighters, "firstTwoSkills", ActiveSkills.Take(2).Select(skill => fighters.LoadSkill(skill)).ToArray());
    }

    /// <summary>A loot table prefab at _path (Resources), one equally likely entry a child, by id.</summary>
    static T LootTable<T>(string _path, params string[] _ids) where T : StaticLootTable
    {
        T table = EngineLoop.CreatePrefab(_path.Substring(_path.LastIndexOf('/') + 1)).AddComponent<T>();
        foreach (string id in _ids)
        {
            StaticLootItem item = Mark(table, id).gameObject.AddComponent<StaticLootItem>();
            item.ID = item.lootInfoPath = id;
            item.baseChance = 1f;
            table.itemList.Add(item);
        }
        Resources.Add(_path, table.gameObject);
        return table;
    }

    /// <summary>
    /// The City scene's gladiator parts: the fighters' example stats the city's gladiators are made with, the
    /// screenshots' maker, and the
    /// city tutorial's stage after the residence is built (a statue bought and opened, the first gladiator hired).
    /// </summary>
    static void GladiatorsCity(CityManager _city, StartingTutorial _starting)
    {
        _city.exampleFighterStats = (FighterStatsMonobehaviourWrapper)typeof(MatchsFactory).GetField("exampleFighterStats",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameFSM.Instance.prefabs.matchsFactory);
        // The screenshots' maker, which a gladiator's share writes its picture with.
        new GameObject("InGameScreenshot").AddComponent<InGameScreenshot>();
        StatueTutorial statue = ScriptableObject.CreateInstance<StatueTutorial>();
        statue.buildingsToWatch = new[] { _starting.buildingToBuild };
        statue.statueToOpen = Resources.Load<StatueSO>("Statues/BronzeStatue");
        statue.dialogs = Dialogs("STATUE_TUTORIAL_RESIDENCE", "STATUE_TUTORIAL_BUY");
        Object.FindObjectOfType<Tutorial>().stages.Add(statue);
        // An owned silver statue (a gift) is opened in the residence: the hiring window's second statue.
        SilverStatueTutorial silver = ScriptableObject.CreateInstance<SilverStatueTutorial>();
        SetField(silver, "m_statueSO", Resources.Load<StatueSO>("Statues/Fighter_Statue_Silver"));
        SetField(silver, "m_statueIndex", 1);
        silver.dialogs = Dialogs("SILVER_STATUE_TUTORIAL");
        Object.FindObjectOfType<Tutorial>().stages.Add(silver);
        ConsumablesLesson();
    }

    /// <summary>The city's lesson after the statue's: a gladiator in the residence is given an XP potion and drinks it from his window.</summary>
    static void ConsumablesLesson()
    {
        ConsumablesTutorial consumables = ScriptableObject.CreateInstance<ConsumablesTutorial>();
        consumables.defaultItemPrefabIfEmpty = Resources.Load<ConsumableItemPrefab>("Consumables/XPPotion");
        consumables.dialogs = Dialogs("CONSUMABLES_TUTORIAL_INTRO", "CONSUMABLES_TUTORIAL_END");
        Object.FindObjectOfType<Tutorial>().stages.Add(consumables);
        // A weapon in the armory that a gladiator can take: the residence, the gladiator and his slot, equipped.
        GearEquipTutorial gear = ScriptableObject.CreateInstance<GearEquipTutorial>();
        gear.dialogs = Dialogs("GEAR_EQUIP_TUTORIAL_INTRO", "GEAR_EQUIP_TUTORIAL_END");
        Object.FindObjectOfType<Tutorial>().stages.Add(gear);
        LevelUpLessons();
    }

    /// <summary>
    /// The city's lessons of a gladiator's growth: his level up and new skill (once a training building can take a
    /// gladiator who can level up) and the dialog after it; the infirmary built for a wounded gladiator; training;
    /// hiring more gladiators after a lost fight.
    /// </summary>
    static void LevelUpLessons()
    {
        LevelUpTutorial levelUp = ScriptableObject.CreateInstance<LevelUpTutorial>();
        levelUp.dialogs = Dialogs("LEVEL_UP_TUTORIAL_INTRO", "LEVEL_UP_TUTORIAL_END");
        DialogAfterLevelUpTutorial afterLevelUp = ScriptableObject.CreateInstance<DialogAfterLevelUpTutorial>();
        afterLevelUp.dialogs = Dialogs("DIALOG_AFTER_LEVEL_UP_TUTORIAL");
        BuildInfirmaryTutorial infirmary = ScriptableObject.CreateInstance<BuildInfirmaryTutorial>();
        infirmary.buildingToBuild = Resources.Load<Building>("Buildings/Logic/Infirmary");
        infirmary.buildingConstructionTab = 1;
        infirmary.dialogs = Dialogs("BUILD_INFIRMARY_TUTORIAL");
        // Its highlight is art: a blank placeholder.
        if (Resources.Load("Tutorial/Tutorial_Highlight") == null)
            Resources.Add("Tutorial/Tutorial_Highlight", EngineLoop.CreatePrefab("Tutorial_Highlight"));
        LostTrainingTutorial lostTraining = ScriptableObject.CreateInstance<LostTrainingTutorial>();
        lostTraining.dialogs = Dialogs("LOST_TRAINING_TUTORIAL");
        TrainingTutorial training = ScriptableObject.CreateInstance<TrainingTutorial>();
        training.enabled = true;
        training.missionCompletedCondition = Resources.Load<CampaignMatch>("Matches/CampaignMatches/CampaignMatch_0_0-0/CampaignMatch_0_0-0");
        training.dialogs = Dialogs("TRAINING_TUTORIAL_INTRO", "TRAINING_TUTORIAL_END");
        HireMoreGladiatorsTutorial hireMore = ScriptableObject.CreateInstance<HireMoreGladiatorsTutorial>();
        hireMore.dialogs = Dialogs("HIRE_MORE_GLADIATORS_TUTORIAL");
        Object.FindObjectOfType<Tutorial>().stages.AddRange(new TutorialConsumableStage[]
            { levelUp, afterLevelUp, infirmary, ScriptableObject.CreateInstance<QuickCompleteInfirmaryTutorial>(), lostTraining, training, hireMore });
    }
}
