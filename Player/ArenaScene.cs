using System.Linq;
using System.Reflection;
using UnityEngine;

// The first combat's match and a combat arena's root objects, as the Unity player would create them from the
// scene files (see Scenes.cs).
public static partial class Scenes
{
    const string FirstCombatMatch = "Matches/CampaignMatches/FirstCombat/FirstCombat";
    const string FirstCombatEnemies = "Matches/CampaignMatches/FirstCombat/Enemies";

    /// <summary>The first combat: its match (loaded as the combat loads it again) and the scripted intro.</summary>
    static partial void FirstCombat(GameFSM _game)
    {
        CampaignMatch match = (CampaignMatch)Resources.Load<BaseMatch>(FirstCombatMatch);
        match.combatModeSO = DefaultMode(FirstCombatEnemies);
        match.intro = FirstCombatIntro();
        _game.firstCombatMatch = match;
        // How many of a match's consecutive fights (rounds) the player's headquarters level lets him play.
        _game.gameObject.AddComponent<ConsecutiveMatchesTables>().consecutiveMatchesDifficultyTable =
            new[] { Resources.Load<ConsecutiveMatchesDifficultyTable>("Matches/ConsecutiveMatches") };

        FighterStatsMonobehaviourWrapper stats = EngineLoop.CreatePrefab("exampleFighterStats").AddComponent<FighterStatsMonobehaviourWrapper>();
        stats.fighterStats = new FighterStats
        {
            baseStats = BaseStats.Select(stat => new FighterStatSO.SerializableFighterStat { stat = Stat(stat.Key), defaultValue = stat.Value, modiferByClass = 1f }).ToArray(),
            baseDamageReductions = new DamageReductionModifierSO.DamageReductionModifierSV[0],
        };
        SetField(_game.prefabs.matchsFactory, "exampleFighterStats", stats);
        // The healing costs the event tracker reads when a combat ends (the infirmary's healing task), by meta level.
        HealingTaskProperty healing = EngineLoop.CreatePrefab("HealingTaskProperty").AddComponent<HealingTaskProperty>();
        healing.requirements = healing.heroRequirements = Enumerable.Range(1, 10)
            .Select(level => new HealingTaskProperty.HealingTaskPropertyLevels { cost = new GFFResourcesCollection(ResourceTypes.SOFT, 10 * level) }).ToArray();
        _game.prefabs.eventTracker.healingTaskProperty = healing;
        _game.prefabs.matchsFactory.costDifficultyMultipliers = new[] { 1f };
        // A match's xp and fame by the power gap (in levels, the player's side minus the other): more against a
        // stronger side, less against a weaker one; a lost match gives half the xp.
        _game.prefabs.matchsFactory.powerDifferenceFactorCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        _game.prefabs.matchsFactory.xpModiferByCombatDifficulty = new AnimationCurve(new Keyframe(-2f, 2f), new Keyframe(0f, 1f), new Keyframe(2f, 0.25f));
        _game.prefabs.matchsFactory.fameModiferByCombatDifficulty = new AnimationCurve(new Keyframe(-2f, 2f), new Keyframe(0f, 1f), new Keyframe(2f, 0.5f));
        _game.prefabs.matchsFactory.loseExpMultiplier = 0.5f;
        // A fighter hurt in a combat keeps its health after it, and a felled one a tenth.
        _game.prefabs.matchsFactory.lifeAfterCombatCurve = AnimationCurve.Linear(0f, 0.1f, 1f, 1f);
        _game.prefabs.matchsFactory.powerMultForNormal = 1f;
        // A match's power may vary by a fifth either way of the player's.
        _game.prefabs.matchsFactory.powerDifficultyVariation = AnimationCurve.Linear(0f, 1.2f, 1f, 1.2f);

        // The fighter classes of the first combat's fighters: one look and one stats prefab each.
        FighterManager fighters = _game.prefabs.gladiatorManager;
        fighters.maleNames = new[] { "Marcus" };
        fighters.randomSurnames = new[] { "Varro" };
        // Power to meta level + 1: one meta level every 1000 power.
        fighters.powerMetalevelBase = fighters.powerMetalevelForEnemyOneHand = fighters.powerMetalevelForEnemyTwoHands =
            fighters.powerMetalevelForEnemySpear = fighters.powerMetalevelForEnemyDual = AnimationCurve.Linear(0f, 1f, 10000f, 11f);
        // How long a fighter's training lasts before it starts to fall, by meta level.
        fighters.trainingLossTimes = Resources.Load<TrainingLossTimes>("Fighters/TrainingLossTimes");
        fighters.fighterTypeUnlockTable = ScriptableObject.CreateInstance<FighterTypeUnlockSO>();
        fighters.commonUnlocksTable = ScriptableObject.CreateInstance<UnlocksTableSO>();
        fighters.unlocksTables = new[] { ScriptableObject.CreateInstance<UnlocksTableSO>() };
        // The AI's fighters have less health than the player's (a blow or two fells them) and hit softer (a new
        // gladiator outlasts a mission's enemies).
        FighterStatSO aiHealth = Stat(StatType.HEALTH), aiDamage = Stat(StatType.DAMAGE);
        aiHealth.levels = new[] { new FighterStatSO.Level { minValue = 100f, maxValue = 100f } };
        aiDamage.levels = new[] { new FighterStatSO.Level { minValue = 60f, maxValue = 60f } };
        fighters.statsForAI = new[] { aiHealth, aiDamage };
        fighters.weaponsLootTable = EngineLoop.CreatePrefab("weaponsLootTable").AddComponent<AutoEquipableLootTable>();
        fighters.helmetsLootTable = EngineLoop.CreatePrefab("helmetsLootTable").AddComponent<AutoHelmetLootTable>();
        fighters.utils1LootTable = EngineLoop.CreatePrefab("utils1LootTable").AddComponent<AutoEquipableLootTable>();
        fighters.utils2LootTable = EngineLoop.CreatePrefab("utils2LootTable").AddComponent<AutoEquipableLootTable>();
        _game.prefabs.skinManager.colorPalleteTatoo = _game.prefabs.skinManager.gameObject.AddComponent<Gamelogic.Colors.PaletteGenerator>();
        _game.prefabs.skinManager.gameObject.AddComponent<SkinTextureGenerator>().rtMaterialAndroid = new Material(Shader.Find("Hidden/SkinHSL"));
        // The look's skin colours and skin material, assets its prefab file (Resources Fighters/Visual/Gladiator) can't name.
        GameObject look = (GameObject)Resources.Load(fighters.GetVisualPrefabPath("Gladiator"));
        look.GetComponent<FighterVisualAspectConfigurator>().possibleSkinHSLColors = new[] { ScriptableObject.CreateInstance<SkinHSLScriptableObject>() };
        look.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Fighters/Animators/Gladiator");
        SkinnedMeshRenderer skin = look.GetComponentInChildren<SkinnedMeshRenderer>();
        skin.sharedMesh = new Mesh();
        skin.sharedMaterial = new Material(Shader.Find("Standard")) { mainTexture = new Texture2D(4, 4) };
        // The look's combat sounds (Resources Sounds/<folder><container>, named in its prefab file): a silent clip each.
        FXHitContainerCombat sounds = EngineLoop.CreatePrefab("CombatSounds").AddComponent<FXHitContainerCombat>();
        foreach (FieldInfo field in typeof(FXHitContainerBase).GetFields().Where(field => field.FieldType == typeof(AudioClip[])))
            field.SetValue(sounds, new[] { AudioClip.Create(field.Name, 1, 1, 44100, false) });
        // Its particles: a blank particle prefab each.
        foreach (FieldInfo field in typeof(FXHitContainerBase).GetFields().Where(field => field.FieldType == typeof(GameObject)))
            field.SetValue(sounds, EngineLoop.CreatePrefab(field.Name).AddComponent<ParticleSystem>().gameObject);
        FighterSoundsConfigurator configurator = look.GetComponent<FighterSoundsConfigurator>();
        Resources.Add(configurator.soundsPath + configurator.combatSoundsFolderName + configurator.combatSoundsContainer, sounds.gameObject);
        // The combat prefab (Resources Fighters/Combat/<name>) holds the class's fighter script and its push curves.
        CurveScriptableObject push = Resources.Load<CurveScriptableObject>("Fighters/Curves/PushCurve");
        string[] combats = { "ShieldFighter", "DualFighter", "TwoHandFighter", "SpearFighter" };
        foreach (string combat in combats)
        {
            AbstractFighter fighter = ((GameObject)Resources.Load(fighters.GetCombatPrefabPath(combat))).GetComponent<AbstractFighter>();
            fighter.pushCurve = fighter.pushWithDodgeCurve = push;
        }
        fighters.gladiatorTypesArray = new[] { FighterTypes.SWORD_SHIELD, FighterTypes.DUAL_WEAPON, FighterTypes.TWO_HANDED, FighterTypes.SPEAR }
            .Zip(combats, (type, combat) => new FighterManager.GladiatorClass
            {
                gladiatorType = type,
                statsWrapper = stats,
                prefabsCollection = new[] { new FighterManager.CharacterInfo { visualPrefab = "Gladiator", cityPrefab = "Gladiator", combatPrefab = combat } },
            }).ToArray();
    }

    /// <summary>A match's default combat mode, an asset its JSON can't name: no traps, the enemies of the preset at _enemies.</summary>
    static DefaultCombatMode DefaultMode(string _enemies)
    {
        DefaultCombatMode mode = ScriptableObject.CreateInstance<DefaultCombatMode>();
        mode.trapsPreset = ScriptableObject.CreateInstance<ScenarioTrapPreset>();
        mode.enemiesPreset = Resources.Load<CombatLevelPreset>(_enemies);
        return mode;
    }

    /// <summary>Where an arena's camera stands and looks, as its scene places it.</summary>
    static readonly Vector3 CameraPosition = new Vector3(0f, 14f, -9f);
    static readonly Quaternion CameraRotation = Quaternion.Euler(55f, 0f, 0f);

    /// <summary>A fighter class's base stats, each stat's value at every level.</summary>
    static readonly System.Collections.Generic.Dictionary<StatType, float> BaseStats = new System.Collections.Generic.Dictionary<StatType, float>
    {
        { StatType.ATTACK, 100f }, { StatType.DEFENSE, 100f }, { StatType.ARMOR, 50f }, { StatType.HEALTH, 500f }, { StatType.DAMAGE, 160f },
        { StatType.INITIATIVE, 1f }, { StatType.MOVEMENT_POINTS, 3f }, { StatType.ATTACK_POINTS, 2f }, { StatType.ACTION_POINTS, 1f },
        { StatType.ATTACK_RANGE, 1f }, { StatType.ATTACK_RADIUS, 1f }, { StatType.ATTACK_DISTANCE, 1f }, { StatType.NEAR_ENEMY_MOVEMENT_COST, 1f },
        { StatType.PUSH_MULTIPLIER, 1f }, { StatType.CRITICAL_CHANCES, 0f }, { StatType.CRITICAL_DAMAGE_MULTIPLIER, 1.5f },
        { StatType.BACK_DEFENSE_MULTIPLIER, 1f }, { StatType.COUNTER_DAMAGE_MULTIPLIER, 1f },
    };

    /// <summary>A stat asset of _type with no levels (its fighters take their default value).</summary>
    static FighterStatSO Stat(StatType _type)
    {
        FighterStatSO stat = ScriptableObject.CreateInstance<FighterStatSO>();
        stat.name = _type.ToString();
        stat.statType = _type;
        return stat;
    }

    /// <summary>The first combat's scripted intro prefab: its camera marks, the player's fighter and the prompts it shows.</summary>
    static MatchIntro FirstCombatIntro()
    {
        FirstCombatIntroWithOrderSystem intro = EngineLoop.CreatePrefab("FirstCombatIntro").AddComponent<FirstCombatIntroWithOrderSystem>();
        intro.cameraAnchor = Mark(intro, "cameraAnchor");
        intro.cameraInitialPosition = Mark(intro, "cameraInitialPosition");
        intro.cameraInitialPosition.SetPositionAndRotation(CameraPosition, CameraRotation);
        intro.finalCameraPosition1 = Mark(intro, "finalCameraPosition1");
        intro.finalCameraPosition2 = Mark(intro, "finalCameraPosition2");
        intro.mindundiFinalPosition = Mark(intro, "mindundiFinalPosition");
        intro.dofAnimator = Mark(intro, "dofAnimator").gameObject.AddComponent<Animator>();
        intro.confetti = Mark(intro, "confetti").gameObject;
        intro.touchToContinue = Label(EngineLoop.CreatePrefab("touchToContinue"), "TOUCH_TO_CONTINUE");
        intro.introEndsLogo = EngineLoop.CreatePrefab("introEndsLogo").AddComponent<IntroEndsLogo>();
        Art(intro.introEndsLogo);
        Label(intro.introEndsLogo.introSentence.gameObject, "FIRST_COMBAT_VICTORY");
        Label(intro.introEndsLogo.touchToContinue.gameObject, "TOUCH_TO_CONTINUE");
        intro.cameraController = Resources.Load<RuntimeAnimatorController>("Matches/CampaignMatches/FirstCombat/IntroCamera");
        intro.dialog = EngineLoop.CreatePrefab("dialog").AddComponent<Dialog>();
        Art(intro.dialog.gameObject.AddComponent<CombatDialogContainer>());
        Art(intro.dialog);
        UI(intro.dialog);
        intro.textKeys = new[] { "FIRST_COMBAT_INTRO_1", "FIRST_COMBAT_INTRO_2" };
        // The player's fighter: its two skills, a heal for an ally and a strike at an enemy, which the tutorial teaches.
        FighterPresetSO preset = ScriptableObject.CreateInstance<FighterPresetSO>();
        preset.setActiveSkills = true;
        preset.activeSkills = new[] { "Heal", "Strike" }.Select(skill => new ActiveSkillSO.ActiveSkillSOSerializable { skill = Resources.Load<ActiveSkillSO>("Skills/Active/" + skill) }).ToArray();
        intro.playerFighterPosition = new CombatLevelPreset.FighterPosition { type = FighterTypes.SWORD_SHIELD, orientation = Quaternion.identity, fighterScale = 1f, fighterPreset = preset };
        intro.timeToLaunchLogo = 2f;
        // The player's fighter stands placed by the intro: the combat starts as it ends.
        intro.startCombatWhenEnds = true;
        intro.initialFov = 30f;
        return intro;
    }

    /// <summary>A power-up between rounds: its kind, what it gives, its texts' keys and a silent sound.</summary>
    static CombatPowerUpManager.PowerUpDefinition PowerUp(PowerUpTypes _type, float _value)
    {
        return new CombatPowerUpManager.PowerUpDefinition { powerUpType = _type, value = _value, titleKey = "POWER_UP_" + _type.ToString().ToUpperInvariant(),
            descriptionKey = "POWER_UP_" + _type.ToString().ToUpperInvariant() + "_DESCRIPTION", powerUpSound = AudioClip.Create(_type.ToString(), 1, 1, 44100, false) };
    }

    /// <summary>A boss's intro prefab: the camera's trip from behind him to his face, his words and the prompt to go on.</summary>
    static MatchIntro BossIntro(string _dialogKey)
    {
        BossIntro intro = EngineLoop.CreatePrefab("BossIntro").AddComponent<BossIntro>();
        intro.touchToContinue = Label(EngineLoop.CreatePrefab("touchToContinue"), "TOUCH_TO_CONTINUE");
        intro.dialogPrefab = EngineLoop.CreatePrefab("dialog").AddComponent<Dialog>();
        Art(intro.dialogPrefab.gameObject.AddComponent<CombatDialogContainer>());
        Art(intro.dialogPrefab);
        UI(intro.dialogPrefab);
        intro.dialogKey = _dialogKey;
        intro.introTime = 2f;
        intro.initialOffset = new Vector3(0f, 3f, 8f);
        intro.targetOffset = new Vector3(0f, 1.5f, 3f);
        intro.lookAtOffset = 0.2f;
        intro.initialFov = 40f;
        intro.finalFov = 30f;
        return intro;
    }

    /// <summary>A text on _object that says what _key names in the player's language.</summary>
    static UnityEngine.UI.Text Label(GameObject _object, string _key)
    {
        _object.AddComponent<CustomLocalization>().key = _key;
        return _object.GetComponent<UnityEngine.UI.Text>();
    }

    /// <summary>A plain child object of _parent, a place the scene marks.</summary>
    static Transform Mark(Component _parent, string _name)
    {
        Transform mark = new GameObject(_name).transform;
        mark.SetParent(_parent.transform);
        return mark;
    }

    /// <summary>
    /// An arena: its camera, grid, order and skill systems, the CombatManager, the HUD and the tutorial. They are
    /// made under one inactive holder and woken together, as a scene's objects are (each Awake finds the others),
    /// then stand at the root.
    /// </summary>
    static partial void Arena(string _scene)
    {
        Transform scene = new GameObject(_scene).transform;
        scene.gameObject.SetActive(false);
        GameObject camera = Root(scene, "Main Camera");
        camera.tag = "MainCamera";
        // Above the arena's near side, looking down at its middle.
        camera.transform.position = CameraPosition;
        camera.transform.rotation = CameraRotation;
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraNoiseAndShake>();
        camera.AddComponent<CameraFade>();
        camera.AddComponent<CombatDebugCamera>();
        // The ads' manager, whose rewarded video the multi-chest window's video button plays.
        SetField(Root(scene, "AdsManager").AddComponent<GFFAdsManager>(), "rewardedVideosZoneId", "rewardedVideo");
        GFFGridCell cell = EngineLoop.CreatePrefab("Cell").AddComponent<GFFGridCell>();
        cell.cellText = cell.gameObject.AddComponent<UnityEngine.UI.Text>();
        cell.spriteRenderer = Mark(cell, "Sprite").gameObject.AddComponent<SpriteRenderer>();
        cell.celltype = GFFGridCell.CellTypes.NORMAL;
        // The grid's floor, on the layer the grid's, the orders' and the skills' touches are cast at.
        GFFGrid grid = Root(scene, "Grid").AddComponent<GFFGrid>();
        grid.gameObject.layer = LayerMask.NameToLayer("Floor");
        BoxCollider floor = grid.gameObject.AddComponent<BoxCollider>();
        floor.center = Vector3.down * 0.5f;
        floor.size = new Vector3(40f, 1f, 40f);
        grid.clickLayer = 1 << grid.gameObject.layer;
        grid.cell = cell.gameObject;
        grid.width = 8;
        grid.height = 12;
        // The floor's art: a blank tile over each of the grid's cells (which stay hidden), named as its cell.
        Transform tiles = Root(scene, "Floor").transform;
        foreach (Settworks.Hexagons.HexCoord point in Settworks.Hexagons.HexKit.WithinRect(
                     Settworks.Hexagons.HexCoord.AtOffset(Mathf.FloorToInt(grid.width / -2f), Mathf.FloorToInt(grid.height / -2f)),
                     Settworks.Hexagons.HexCoord.AtOffset(Mathf.FloorToInt(grid.width / 2f), Mathf.FloorToInt(grid.height / 2f)), false))
            Mark(tiles, "Cell" + point).position = point.Position3D();
        Root(scene, "SoftOrderSystem").AddComponent<SoftOrderSystem>();
        SkillsManager skills = Root(scene, "SkillsManager").AddComponent<SkillsManager>();
        skills.playerGladiatorsMask = 1 << LayerMask.NameToLayer("Player");
        skills.enemyGladiatorsMask = 1 << LayerMask.NameToLayer("Enemy");
        skills.floorMask = grid.clickLayer;
        BattleArenaSounds sounds = Root(scene, "BattleArenaSounds").AddComponent<BattleArenaSounds>();
        sounds.crowd = Mark(sounds, "crowd").gameObject;
        sounds.enterJingle = AudioClip.Create("enterJingle", 1, 1, 44100, false);
        // A step whose fighter stays idle this long (seconds) is ended for it.
        Root(scene, "TurnsManager").AddComponent<TurnsManager>().maxIdleTime = 10f;

        GameObject dragArea = Root(scene, "DragFighterArea");
        dragArea.tag = "DragFighterArea";
        dragArea.AddComponent<MeshFilter>();
        dragArea.AddComponent<MeshRenderer>();
        dragArea.AddComponent<DragFighterAreaColorByScene>();
        GameObject root = Root(scene, "CombatManager");
        root.AddComponent<CombatTimeController>();
        // A recorded fight keeps a check of its fighters' state every 10 ticks, which its replay verifies.
        root.AddComponent<ReplayManager>().ticksToSaveVerificationInfo = 10;
        root.AddComponent<RecordVideoManager>();
        root.AddComponent<CombatLogger>();
        root.AddComponent<OnGoingMatchController>();
        CombatManager combat = root.AddComponent<CombatManager>();
        // Every fighter fights on its own (the player gives orders and skills).
        combat.autoMode = CombatManager.AUTO_MODE.FULL_AUTO;
        combat.dragFighterAreaTag = dragArea.tag;
        // What a tap on a cell no gladiator may take says.
        combat.placeFighterState.outisdeGridErrorKey = "PLACE_FIGHTER_OUTSIDE_GRID";
        combat.placeFighterState.occupiedCellErrorKey = "PLACE_FIGHTER_OCCUPIED_CELL";
        combat.placeFighterState.trapCellErrorKey = "PLACE_FIGHTER_TRAP_CELL";
        combat.placeFighterState.minimumDistanceError = "PLACE_FIGHTER_TOO_CLOSE";
        combat.screenResolutionChanger = EngineLoop.CreatePrefab("ScreenResolutionChanger").AddComponent<ScreenResolutionChanger>();
        combat.screenResolutionChanger.gameObject.AddComponent<Camera>();
        combat.screenResolutionChanger.renderMaterial = new Material(Shader.Find("Unlit/Texture"));
        combat.defaultModule = EngineLoop.CreatePrefab("DefaultCombatModule").AddComponent<DefaultCombatModule>();
        combat.skillPointsManagerPlayer = root.AddComponent<SkillPointsManager>();
        combat.skillPointsManagerEnemy = root.AddComponent<SkillPointsManager>();
        // A side earns a skill point for each enemy it fells.
        combat.skillPointsManagerPlayer.pointsToAddWhenEnemyFighterIsKilled = combat.skillPointsManagerEnemy.pointsToAddWhenEnemyFighterIsKilled = 1;
        // Between a match's rounds: a heal and a skill point always offered, one more drawn; a bought one costs hard coins.
        CombatPowerUpManager powerUps = root.AddComponent<CombatPowerUpManager>();
        powerUps.fixedPowerUps = new[] { PowerUp(PowerUpTypes.Health, 0.5f), PowerUp(PowerUpTypes.SkillPoints, 1f) };
        powerUps.randomPowerUps = new[] { PowerUp(PowerUpTypes.SkillPoints, 2f) };
        powerUps.powerUpPriceWhenBuying = new GFFResourcesCollection(ResourceTypes.HARD_COIN, 5);
        combat.skillsAIDirector = root.AddComponent<SkillsAIDirector>();
        combat.skillsAIDirector.attackerEvaluator = root.AddComponent<SkillsAIEvaluator>();
        combat.skillsAIDirector.defenderEvaluator = root.AddComponent<SkillsAIEvaluator>();
        NewCombatHud hud = Root(scene, "NewCombatHud").AddComponent<NewCombatHud>();
        hud.tag = "HudCamera";
        hud.gameObject.AddComponent<Canvas>().worldCamera = Root(scene, "HudCamera").AddComponent<Camera>();
        foreach (string name in HudPrefabs)
        {
            FieldInfo field = typeof(NewCombatHud).GetField(name);
            field.SetValue(hud, Prefab(field.FieldType));
        }
        // An event's chests' rarity card is an image itself (its Awake takes its own).
        hud.multiChestsRewardsWindow.referenceRarityCard.gameObject.AddComponent<UnityEngine.UI.Image>();
        // The power-up window's card: its hard-coin button's own button, its tooltip on its background.
        PowerUpInfo powerUpCard = hud.selectPowerUpWindow.powerUpInfoTemplate;
        Art(powerUpCard.buyHardButton, 1);
        powerUpCard.gameObject.AddComponent<CanvasGroup>();
        Art(powerUpCard.background.gameObject.AddComponent<GeneralTitleAndDescriptionTooltipButton>(), 1);
        hud.applyingSkillState.fingerMarker = hud.fighterWorldMarkerPrefab;
        hud.applyingSkillState.lineController = hud.skillLineControllerPrefab;
        hud.placeFightersState.firstTime = true;
        // The HUD's drag-to-order controller: its drag state's finger marker and order lines.
        DragToGiveOrderController drag = hud.gameObject.AddComponent<DragToGiveOrderController>();
        object dragState = typeof(DragToGiveOrderController).GetField("m_dragToGiveOrderState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(drag);
        SetField(dragState, "fingerMarker", hud.fighterWorldMarkerPrefab);
        SetField(dragState, "lineController", hud.skillLineControllerPrefab);
        Art(hud, 3);
        foreach (FieldInfo field in typeof(NewCombatHud).GetFields().Where(field => typeof(FSM.FSMState).IsAssignableFrom(field.FieldType)))
            StateArt(hud, field.GetValue(hud));
        SkillIcons(hud);
        // Where a match mode's logo (a match of rounds) goes once shown.
        hud.introState.combatModeLogoFinalPosition = Mark(hud, "combatModeLogoFinalPosition");
        // The placement list's fighter card: its parts' own art too.
        CombatFighterInfo card = hud.placeFightersState.referenceFighterInfo;
        foreach (MonoBehaviour part in card.GetComponentsInChildren<MonoBehaviour>(true).Where(part => part != card))
            Art(part, 1);
        card.fighterThumbnail.gameObject.AddComponent<RectTransform>();
        card.fighterThumbnail.gameObject.AddComponent<ScrollAutoHideElement>();
        // The picture the thumbnail shows, which a match of rounds' results list again.
        new GameObject("picture", typeof(RectTransform), typeof(UnityEngine.UI.RawImage)).transform.SetParent(card.fighterThumbnail.transform);
        hud.startAnimation.gameObject.AddComponent<CanvasGroup>();
        EndGameWindowArt(hud.endGameWindow);
        // A match of rounds lists its fighters' results, each a copy of a row that fades in.
        EndGameFighterInfoForRounds roundsRow = hud.endGameWindow.endGameRoundsResultsScroll.fighterInfoTemplate;
        Art(roundsRow, 1);
        roundsRow.gameObject.AddComponent<CanvasGroup>();
        NewCombatHud.PlaceFightersState place = hud.placeFightersState;
        place.difficultybar.gameObject.AddComponent<UnityEngine.UI.Slider>();
        Art(place.difficultybar, 1);
        // The list's scroll view holds its content and the card the list copies.
        Transform scroll = new GameObject("scroll", typeof(RectTransform)).transform;
        scroll.SetParent(hud.transform);
        scroll.gameObject.AddComponent<UnityEngine.UI.ScrollRect>().content = place.scrollContent;
        place.scrollContent.SetParent(scroll);
        // The class counters stand in their panel; the placement's list, counters, bonuses and buttons in the
        // fighters' panel, which the placement shows; the surrender button holds its text.
        place.referenceFighterCounter.transform.SetParent(place.fighterCountersParent.transform);
        place.generalFighterCounter.transform.SetParent(place.fighterCountersParent.transform);
        foreach (Component part in new Component[] { scroll, place.fighterCountersParent.transform, place.statBonusesParent.transform, place.toCombatButton,
                     place.difficultybar, place.recordCombatButton, place.arButton })
            part.transform.SetParent(hud.fightersInfoPanel.transform);
        hud.surrenderButtonText.transform.SetParent(hud.surrenderButton.transform);
        card.transform.SetParent(place.scrollContent);
        PvpArena(hud);
        ArenaChest(scene, combat, camera.GetComponent<CombatDebugCamera>(), hud);
        ArenaMultiChests(scene, camera.GetComponent<CombatDebugCamera>());
        ArenaStateParts(hud);
        UI(hud);

        // The floating damage labels: their manager on a HUD canvas and the label it copies.
        FloatingLabelManager labels = Root(scene, "FloatingLabelManager").AddComponent<FloatingLabelManager>();
        labels.canvas = labels.gameObject.AddComponent<Canvas>();
        labels.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        labels.canvas.worldCamera = hud.GetComponent<Canvas>().worldCamera;
        labels.floatingLabel = (FloatingLabel)Prefab(typeof(FloatingLabel));
        labels.floatingLabel.icons = new UnityEngine.UI.Image[0];
        Root(scene, "GFFLabelManager").AddComponent<GFFLabelManager>();
        CombatDebugHud(Root(scene, "GFFDebugHud"));

        Root(scene, "IntroCameraAnchor").tag = CombatDebugCamera.INTRO_CAMERA_ANCHOR_NAME;
        Tutorial tutorial = Root(scene, "Tutorial").AddComponent<Tutorial>();
        // The combat lessons' text panel.
        if (Resources.Load("Tutorial/TutorialCombatPanel") == null)
        {
            GameObject panel = TutorialPanelPrefab();
            panel.name = "TutorialCombatPanel";
            Resources.Add("Tutorial/TutorialCombatPanel", panel);
        }
        if (_scene == GameFSM.Instance.firstCombatMatch.scene)
        {
            FirstCombatTutorial(tutorial, hud);
            StunJumpLesson(tutorial, hud);
        }
        else
        {
            // A campaign arena's lesson for a new player: a gladiator picked, placed and sent to fight.
            SelectCombatGladiatorTutorial select = ScriptableObject.CreateInstance<SelectCombatGladiatorTutorial>();
            select.dialogs = Texts("SELECT_GLADIATOR_TUTORIAL_PICK", "SELECT_GLADIATOR_TUTORIAL_PLACE", "SELECT_GLADIATOR_TUTORIAL_FIGHT");
            tutorial.stages.Add(select);
            tutorial.stages.Add(PvpArenaLesson(hud));
        }
        scene.gameObject.SetActive(true);
        foreach (Transform child in scene.Cast<Transform>().ToArray())
            child.SetParent(null);
        Object.Destroy(scene.gameObject);
    }

    /// <summary>
    /// The first combat's lessons, their texts shown in the combat's text panel: heal the player's fighter, drag an
    /// order onto the spear, then a tap order and a strike at an enemy.
    /// </summary>
    static void FirstCombatTutorial(Tutorial _tutorial, NewCombatHud _hud)
    {
        AddHealthTutorial heal = ScriptableObject.CreateInstance<AddHealthTutorial>();
        heal.skillToActive = Resources.Load<ActiveSkillSO>("Skills/Active/Heal");
        heal.dialogs = Texts("FIRST_COMBAT_HEAL_SKILL", "FIRST_COMBAT_HEAL_TARGET");
        FirstCombatDragOrderTutorial drag = ScriptableObject.CreateInstance<FirstCombatDragOrderTutorial>();
        drag.dialogs = Texts("FIRST_COMBAT_DRAG_ORDER");
        SetField(drag, "m_enemyNameForTutorial", "Gladiator Intro Spear");
        SetField(drag, "m_dragLineController", _hud.skillLineControllerPrefab);
        FirstCombatTapOrderTutorial tap = ScriptableObject.CreateInstance<FirstCombatTapOrderTutorial>();
        tap.skillToActive = Resources.Load<ActiveSkillSO>("Skills/Active/Strike");
        tap.dialogs = Texts("FIRST_COMBAT_TAP_TO_MOVE", "FIRST_COMBAT_TAP_ORDER", "FIRST_COMBAT_STRIKE_SKILL", "FIRST_COMBAT_STRIKE_TARGET");
        _tutorial.stages.AddRange(new TutorialConsumableStage[] { heal, drag, tap });
    }

    /// <summary>A lesson's dialogs, one a key.</summary>
    static TutorialConsumableStage.DialogBundle[] Dialogs(params string[] _keys)
    {
        return _keys.Select(key => new TutorialConsumableStage.DialogBundle { key = key }).ToArray();
    }

    /// <summary>Dialogs of text alone, one a key.</summary>
    static TutorialConsumableStage.DialogBundle[] Texts(params string[] _keys)
    {
        return _keys.Select(key => new TutorialConsumableStage.DialogBundle { key = key, isOnlyText = true }).ToArray();
    }

    /// <summary>The results window's panels: the fixed rewards fade in as a group, their entries copied in their panel, and its skip button's text.</summary>
    static void EndGameWindowArt(EndGameWindow _window)
    {
        _window.fixedRewardsParent.AddComponent<CanvasGroup>();
        _window.resourceIconpair.transform.SetParent(_window.fixedRewardsParent.transform);
        // Each reward, the fame too, fades in as a group.
        _window.resourceIconpair.gameObject.AddComponent<CanvasGroup>();
        _window.fame.AddComponent<CanvasGroup>();
        Label(Mark(_window.skipBtn, "label").gameObject, "_SKIP");
    }

    /// <summary>A canvas's objects are UI objects: each under _canvas gets its RectTransform.</summary>
    static void UI(Component _canvas)
    {
        foreach (Transform part in _canvas.GetComponentsInChildren<Transform>(true))
            part.gameObject.AddComponent<RectTransform>();
    }

    /// <summary>A scene's root object, made under the holder _scene until the scene wakes.</summary>
    static GameObject Root(Transform _scene, string _name)
    {
        return Mark(_scene, _name).gameObject;
    }

    /// <summary>The HUD's references to prefabs it instantiates.</summary>
    static readonly string[] HudPrefabs =
    {
        "endGameWindow", "chestRewardsWindow", "multiChestsRewardsWindow", "bossPresentation", "buyHardWindow", "errorInfoWindow",
        "selectPowerUpWindow", "achievementUnlockedPrefab", "fighterNameInfoPrefab", "fighterWorldMarkerPrefab",
        "skillLineControllerPrefab", "skillsUIFeedbackGroupPrefab",
    };

    /// <summary>A prefab asset holding a _type and its art (a HUD's UI, but for the world marks), with what its scripts fetch from it.</summary>
    static Component Prefab(System.Type _type)
    {
        Component prefab = EngineLoop.CreatePrefab(_type.Name).AddComponent(_type);
        if (!(prefab is FighterWorldMarker || prefab is SkillLineController))
            prefab.gameObject.AddComponent<RectTransform>();
        // A marker's life bar holds the example of a condition it shows; a line's markers are the fighters' it joins.
        if (!(prefab is SkillLineController))
            Art(prefab, prefab is FighterWorldMarker ? 3 : 2);
        // Its parts' sounds: a silent clip each; a UI prefab's objects are UI objects.
        foreach (MonoBehaviour part in prefab.GetComponentsInChildren<MonoBehaviour>(true))
            foreach (FieldInfo field in part.GetType().GetFields().Where(field => field.FieldType == typeof(AudioClip) && field.GetValue(part) == null))
                field.SetValue(part, AudioClip.Create(field.Name, 1, 1, 44100, false));
        if (!(prefab is FighterWorldMarker || prefab is SkillLineController))
            UI(prefab);
        SkillIcons(prefab);
        if (prefab is SkillLineController)
            prefab.gameObject.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        if (prefab is FighterWorldMarker marker)
        {
            marker.lifeBar.gameObject.AddComponent<RectTransform>();
            marker.lifeBar.gameObject.AddComponent<CanvasGroup>();
            foreach (UnityEngine.UI.Slider slider in marker.lifeBar.GetComponentsInChildren<UnityEngine.UI.Slider>(true))
                slider.image = Mark(slider, "image").gameObject.AddComponent<UnityEngine.UI.Image>();
            foreach (FighterWorldMarker.VarsForFighterSide side in new[] { marker.friendlyVars, marker.enemyVars, marker.neutralVars })
            {
                StateArt(marker, side);
                side.aurea.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            }
        }
        return prefab;
    }

    /// <summary>The skill buttons under _window: the images they grey out, and their tooltip.</summary>
    static void SkillIcons(Component _window)
    {
        foreach (SkillCombatInfo skill in _window.GetComponentsInChildren<SkillCombatInfo>(true))
        {
            skill.imagesToChangeToBlackAndWhite = new[] { Mark(skill, "icon").gameObject.AddComponent<UnityEngine.UI.Image>() };
            Art(skill.gameObject.AddComponent<SkillTooltipButton>(), 1);
        }
    }

    /// <summary>A window's state object's art: each of its empty public references to a component or object gets a child of _window.</summary>
    static void StateArt(Component _window, object _state)
    {
        // (The skill button a state is entered for is the player's, not its art.)
        foreach (FieldInfo field in _state.GetType().GetFields().Where(field => field.GetValue(_state) as Object == null && field.FieldType != typeof(SkillCombatInfo)))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(_state, Mark(_window, field.Name).gameObject);
            else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.FieldType != typeof(Transform))
            {
                Component part = Mark(_window, field.Name).gameObject.AddComponent(field.FieldType);
                field.SetValue(_state, part);
                if (part is MonoBehaviour) Art(part, 1);
            }
        }
    }

    /// <summary>A serialized private field, as the scene file sets it.</summary>
    static void SetField(object _target, string _field, object _value)
    {
        _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(_target, _value);
    }
}
