/*
 * Runs the city-scene HUD as one persistent instance. Awake keeps the first copy alive across
 * scene loads and destroys later copies. It then creates the windows and floating button panels on
 * their canvas layers. Start and HandleOnEndedInitialization subscribe to city, task, booster,
 * shop and clan-war events, and OnDisable and OnDestroy remove them again. Init then fills in
 * progress bars, harvest and manual-task icons and picks the player or spectator layout. The last
 * region moves chosen transforms onto a front canvas and later restores them from cached parents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Reborn.TaskManaging;
using GameSparks.Core;
using System;
using Facebook.Unity;

public partial class CityHud : ResourceHud
{
    #region Variables
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only when that same object is destroyed;
    /// other code reaches the HUD through this property.
    /// </summary>
    public static CityHud Instance { get; private set; }

    public static string SUPPORT_EMAIL = "support@game.example";

    /// <summary>
    /// Unity calls this after each scene load, but the branch is chosen by the active scene's name,
    /// not by levelIndex. On entering "City" with the root hidden, the root is shown again. The
    /// initialization handler is removed first so Start's subscription cannot register it twice.
    /// Start is then called by hand because Unity runs Start only once per component.
    /// </summary>
    public void OnLevelWasLoaded(int levelIndex){
        switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
        {
            case "City":
                if(transform.root.gameObject.activeSelf == false)
                {
                    transform.root.gameObject.SetActive(true);
                    CityManager.Instance.OnEndedInitialization -= HandleOnEndedInitialization;
                    Start();
                }
                
                break;
            default:
                // Leaving the city: the root is hidden, every child of the first canvas is
                // destroyed and every child of the second is deactivated. Destruction is staggered
                // by i * 0.016 seconds, so child 0 goes at once and child 3 after 0.048 seconds.
                if (transform.root.gameObject.activeSelf)
                {
                    transform.root.gameObject.SetActive(false);
                    // Children 0 and 1 of this object are the same canvases that progress bars,
                    // harvest icons, thumbnails and manual-task icons are parented to elsewhere in
                    // this class.
                    Transform _generalCanvas = this.transform.GetChild(0);
                    Transform _generalFloatingCanvas = this.transform.GetChild(1);
                    for (int i = 0; i < _generalCanvas.childCount; i++)
                    {
                        // Destroy is deferred, so childCount does not shrink while this loop runs
                        // and every index stays valid.
                        Destroy(_generalCanvas.GetChild(i).gameObject, i * 0.016f);
                    }
                    for (int j = 0; j < _generalFloatingCanvas.childCount; j++)
                    {
                        _generalFloatingCanvas.GetChild(j).gameObject.SetActive(false);
                    }
                }
                break;
        }
        
        // A duplicate HUD that still receives this message passes the scene change to the
        // surviving instance and stops.
        if (Instance != null && Instance != this)
        {
            Instance.OnLevelWasLoaded(levelIndex);
            return;
        }
    }

    /// <summary>
    /// Singleton setup comes before any window creation. A duplicate gives its userName3d to the
    /// survivor if the survivor has none. It then destroys its own root and returns without
    /// creating windows or subscribing to anything.
    /// </summary>
    protected override void Awake()
    {

        base.Awake();

        if (Instance == null)
        {
            Instance = this;
            // DontDestroyOnLoad is applied to the root because it only works on root objects; it
            // keeps the whole hierarchy, windows included, alive across scenes.
            DontDestroyOnLoad(transform.root.gameObject);
        }
        else
        {
            if (Instance.userName3d == null)
            {
                Instance.userName3d = userName3d;
            }
            Destroy(transform.root.gameObject);
            return;
        }


        // Each CreateChild call, from the base class, takes the current field value and a canvas
        // layer (or, once, a parent object). Its result is stored back into the same field, so
        // from here on each field refers to what CreateChild returned.
        constructionWindow = CreateChild<GFFBuildingsWindow>(constructionWindow, global::ResourceHud.CanvasLayer.WINDOWS, true);
        placeBuildingsButtons = CreateChild<PlaceBuildingsButtons>(placeBuildingsButtons, global::ResourceHud.CanvasLayer.FLOATING_FRONT, true);
        buildingSelectedButtons = CreateChild<BuildingSelectedButtons>(buildingSelectedButtons, global::ResourceHud.CanvasLayer.FLOATING_FRONT, true); 
        obstacleSelectedButtons = CreateChild<ObstacleSelectedButtons>(obstacleSelectedButtons, global::ResourceHud.CanvasLayer.FLOATING_FRONT, true);

        buyWindow = CreateChild<GFFBuySellWindow>(buyWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        buildingSelectedWindow = CreateChild<GFFBuildingSelectedWindow>(buildingSelectedWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        headquarterSelectedWindow = CreateChild<GFFHeadquarterSelectedWindow>(headquarterSelectedWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        sculptorStatueSelectedWindow = CreateChild<GFFSculptorStatueSelectedWindow>(sculptorStatueSelectedWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        infirmaryWindow = CreateChild<GFFInfirmaryWindow>(infirmaryWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        trainingWindow = CreateChild<GFFTrainingWindow>(trainingWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        userFightersWindow = CreateChild<GFFUserFightersWindow>(userFightersWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        FighterWindow = CreateChild<FighterWindow>(FighterWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        armoryWindow = CreateChild<GFFArmoryWindow>(armoryWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        storehouseWindow = CreateChild<GFFStorehouseWindow>(storehouseWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        sculptorWindow = CreateChild<GFFSculptorWindow>(sculptorWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        sculptorDeployWindow = CreateChild<GFFSculptorDeployWindow>(sculptorDeployWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        buyHardWindow = CreateChild<GFFBuyHardWindow>(buyHardWindow, global::ResourceHud.CanvasLayer.WINDOWS); 
        yesNoWindow = CreateChild<YesNoWindow>(yesNoWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        // confirmationWindow is a second, separate YesNoWindow next to yesNoWindow, as
        // freeChestForVIPAdvertWindow is further down.
        confirmationWindow = CreateChild<YesNoWindow>(confirmationWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        optionWindow = CreateChild<GFFOptionWindow>(optionWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        achievementWindow = CreateChild<GFFAchievementWindow>(achievementWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        levelUpWindow = CreateChild<CityLevelUpWindow>(levelUpWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        pendingRewardsWindow = CreateChild<PendingRewardsWindow>(pendingRewardsWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        writeNameWindow = CreateChild<WriteTextWindow>(writeNameWindow, global::ResourceHud.CanvasLayer.FLOATING_FRONT, true);
        gladiatorHiringWindow = CreateChild<GladiatorsHiringWindow>(gladiatorHiringWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        previewGladiatorWindow = CreateChild<PreviewGladiatorWindow>(previewGladiatorWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        unlockNewClassWindow = CreateChild<UnlockGladiatorClassWindow>(unlockNewClassWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        updateNewsWindow = CreateChild<UpdateNewsWindow>(updateNewsWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        claimStatueWindow = CreateChild<ClaimStatueWindow>(claimStatueWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        multiplayerEventsWindow = CreateChild<MultiplayerEventsWindow>(multiplayerEventsWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        multiplayerResultsWindow = CreateChild<MultiplayerResultsWindow>(multiplayerResultsWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        divisionChangeWindow = CreateChild<DivisionChangeWindow>(divisionChangeWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        multiplayerEventsDetailWindow = CreateChild<MultiplayerEventDetailWindow>(multiplayerEventsDetailWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        multiplayerInfoWindow = CreateChild<MultiplayerInfoWindow>(multiplayerInfoWindow, global::ResourceHud.CanvasLayer.WINDOWS   );
        rankingWindow = CreateChild<GFFRankingWindow>(rankingWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        clanRankingWindow = CreateChild<GFFClanRankingWindows>(clanRankingWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        forgeWindow = CreateChild<GFFForgeWindow>(forgeWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        forgeMainItemWindow = CreateChild<GFFForgeMainItemWindow>(forgeMainItemWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        forgeSecondaryItemWindow = CreateChild<GFFForgeSecondaryItemsWindow>(forgeSecondaryItemWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        facebookWindow = CreateChild<FacebookReminderWindow>(facebookWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        itemDetailInfoWindow = CreateChild<GFFItemWindow>(itemDetailInfoWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        // pendingGiftRewardsWindow is a second PendingRewardsWindow, kept apart from
        // pendingRewardsWindow so gift rewards and other pending rewards open different instances.
        pendingGiftRewardsWindow = CreateChild<PendingRewardsWindow>(pendingGiftRewardsWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        rateWindow = CreateChild<RateWindow>(rateWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        onlineMessageAndSocialWindow = CreateChild<OnlineMessagesAndSocialWindow>(onlineMessageAndSocialWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        merchantWindow = CreateChild<MerchantWindow>(merchantWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        merchantPreviewWindow = CreateChild<MerchantRewardPreviewWindow>(merchantPreviewWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        merchantRewardsWindow = CreateChild<MerchantRewardsWindow>(merchantRewardsWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        customizationSelectWindow = CreateChild<CustomizationSelectWindow>(customizationSelectWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        gladiatorPresentationWindow = CreateChild<GladiatorPresentationWindow>(gladiatorPresentationWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        skillSelectionWindow = CreateChild<SkillSelectionWindow>(skillSelectionWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        likeFacebookWindow = CreateChild<LikeFacebookWindow>(likeFacebookWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        errorInfoWindow = CreateChild<ErrorInfoWindow>(errorInfoWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        singlePlayerEventInfoWindow = CreateChild<SinglePlayerEventInfoWindow>(singlePlayerEventInfoWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        seasonEventMerchantWindow = CreateChild<SeasonEventMerchantWindow>(seasonEventMerchantWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        seasonEventSpinWindow = CreateChild<SeasonEventSpinWindow>(seasonEventSpinWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        orbsRequestWindow = CreateChild<InputMessageWindow>(orbsRequestWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        androidPermissionWindow = CreateChild<AndroidPermissionWindow>(androidPermissionWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        uiClan = CreateChild<UIClan>(uiClan, global::ResourceHud.CanvasLayer.WINDOWS);
        // The clan chat is the only child placed under chatHud instead of under a canvas layer.
        uiClanChat = CreateChild<UIClanChat>(uiClanChat, chatHud);
        clanWindow = CreateChild<ClanWindow>(clanWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        onGoingMatchWarningWindow = CreateChild<OnGoingMatchWarningWindow>(onGoingMatchWarningWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        clanWarInfoWindow = CreateChild<ClanWarsInfoWindow>(clanWarInfoWindow, global::ResourceHud.CanvasLayer.WINDOWS);

        pastClanWarInfoWindow = CreateChild<ClanWarsPreviousInfoWindows>(pastClanWarInfoWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        pastClanWarRanking = CreateChild<ClanWarsPreviousResultRankingWindow>(pastClanWarRanking, global::ResourceHud.CanvasLayer.WINDOWS);
        clanWarRanking = CreateChild<ClanWarsRankingWindow>(clanWarRanking, global::ResourceHud.CanvasLayer.WINDOWS);
        

        hardCoinsSavingsWindow = CreateChild<HardCoinsSavingsWindow>(hardCoinsSavingsWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        heroesResidenceWindow = CreateChild<HeroesResidenceWindow>(heroesResidenceWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        heroesTutorialWindow = CreateChild<HeroesTutorialWindow>(heroesTutorialWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        customizationWindow = CreateChild<CustomizationWindow>(customizationWindow, global::ResourceHud.CanvasLayer.WINDOWS);


        freeChestForVIPAdvertWindow = CreateChild<YesNoWindow>(freeChestForVIPAdvertWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        alchemisWindow = CreateChild<AlchemistWindow>(alchemisWindow, global::ResourceHud.CanvasLayer.WINDOWS);
        // A second GFFBuyHardWindow, separate from buyHardWindow, stored in its own field.
        buyHardWindowWithBecomeVIP = CreateChild<GFFBuyHardWindow>(buyHardWindowWithBecomeVIP, global::ResourceHud.CanvasLayer.WINDOWS); 


        // These run after every window exists, so these two become the last siblings and draw
        // above the windows created before them.
        orbsRequestWindow.transform.SetAsLastSibling();
        confirmationWindow.transform.SetAsLastSibling();

        // The chat button is bound to the chat before EnableClanUI shows the clan UI; the chat
        // itself then starts closed.
        chatButton.SetClanChat(uiClanChat);
        EnableClanUI();
        uiClanChat.Close();

        // These three subscriptions are made once per surviving instance and removed only in
        // OnDestroy, while the Start subscriptions are also dropped by OnDisable.
        GameFSM.SceneExit += OnSceneExit;
        GFFOnlineManager.OnInternetConnectionFound += OnInternetConnectionFound;
        GFFOnlineManager.OnInternetConnectionLost += OnInternetConnectionLost;
    }

    /// <summary>
    /// Runs once per city initialization. It unsubscribes itself at once, because Start subscribes
    /// it again on each return to the city.
    /// </summary>
    public void HandleOnEndedInitialization()
    {
        CityManager.Instance.OnEndedInitialization -= HandleOnEndedInitialization;
        // OnDisable removes these three task handlers, the bonus handler and the shop handler;
        // GameFSM.OnOnlineInitialized is removed only in OnDestroy.
        TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;
        TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnManualTask;
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;


        Building.BonusRegistered += Building_BonusRegistered;
        GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
        ShopManager.Instance.OnGHPurchaseSuccesfull += ShopManager_Instance_OnGHPurchaseSuccesfull;
    }

    protected override void Start()
    {
        // OnAddXp is subscribed before base.Start and, unlike the selection handlers below, is
        // removed only in OnDestroy, not in OnDisable.
        CityManager.Instance.OnAddXp += HandleOnAddXp;
        base.Start();

        CityManager.Instance.OnSelectedBuilding += HandleOnSelectedBuilding;
        CityManager.Instance.OnUnselectedBuilding += HandleOnUnselectedBuilding;
        CityManager.Instance.OnSelectedObstacle += HandleOnSelectedObstacle;
        CityManager.Instance.OnUnselectedObstacle += HandleOnUnselectedObstacle;
        // The scene-load path removes any earlier handler before calling Start, and the handler
        // removes itself, so the task subscriptions do not stack up.
        CityManager.Instance.OnEndedInitialization += HandleOnEndedInitialization;
        BoosterManager.OnBoosterActive += HandleOnBoosterActive;
        ClanWarsManager.OnStateChange += ClanWarsManager_OnStateChange;

        // The progress bar, harvest icon and gladiator thumbnail prefabs are registered with the
        // pool manager. Only CreateGladiatorThumbnail takes objects from that pool; progress bars
        // and harvest icons are created with Instantiate.
        PoolManager.Instance.Register(progressBarPrefab.gameObject);
        PoolManager.Instance.Register(harvestIcon.gameObject);

        PoolManager.Instance.Register(thumbnailGladiator.gameObject);



        buildButton.OnClickEvent += OpenBuildingSelection;
        mapButton.OnClickEvent += GoToMapScene;
        clanWarsButton.OnClickEvent += GoToClanWars;
        // The savings button may be missing from the layout; every use of it in this class checks
        // for null first.
        if (hardCoinsSavingsButton != null)
        {
            // The button starts with the controller's current savings before its click handler is
            // attached.
            hardCoinsSavingsButton.UpdateSavings(HardCoinsSavingsController.Instance.GetSavings());
            hardCoinsSavingsButton.button.OnClickEvent += OpenHardCoinsSavingsWindow;
        }
    }

    public void OpenFacebookWindow()
    {
        likeFacebookWindow.Open();
    }

    /// <summary>
    /// Drops the handlers that Start and HandleOnEndedInitialization added, apart from OnAddXp and
    /// the initialization handler. Manager singletons are null-checked because the code allows them
    /// to be gone when the HUD is disabled.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        if(CityManager.Instance != null)
        {
            CityManager.Instance.OnSelectedBuilding -= HandleOnSelectedBuilding;
            CityManager.Instance.OnUnselectedBuilding -= HandleOnUnselectedBuilding;
            CityManager.Instance.OnSelectedObstacle -= HandleOnSelectedObstacle;
            CityManager.Instance.OnUnselectedObstacle -= HandleOnUnselectedObstacle;
        }

        if(TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
            TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnManualTask;
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
        }

        if(ShopManager.Instance != null)
            ShopManager.Instance.OnGHPurchaseSuccesfull -= ShopManager_Instance_OnGHPurchaseSuccesfull;

        buildButton.OnClickEvent -= OpenBuildingSelection;

        mapButton.OnClickEvent -= GoToMapScene;
        clanWarsButton.OnClickEvent -= GoToClanWars;

        if (hardCoinsSavingsButton != null)
            hardCoinsSavingsButton.button.OnClickEvent -= OpenHardCoinsSavingsWindow;

        Building.BonusRegistered -= Building_BonusRegistered;
        BoosterManager.OnBoosterActive -= HandleOnBoosterActive;

        ClanWarsManager.OnStateChange -= ClanWarsManager_OnStateChange;
    }

    /// <summary>
    /// Instance is cleared only if it points at this object, so destroying a duplicate in Awake
    /// leaves the surviving singleton in place.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Instance == this)
        {
            Instance = null;
        }

        if (CityManager.Instance != null)
        {
            CityManager.Instance.OnAddXp -= HandleOnAddXp;
        }

        if (CityManager.Instance != null)
        {
            CityManager.Instance.OnSelectedBuilding -= HandleOnSelectedBuilding;
            CityManager.Instance.OnUnselectedBuilding -= HandleOnUnselectedBuilding;
            CityManager.Instance.OnSelectedObstacle -= HandleOnSelectedObstacle;
            CityManager.Instance.OnUnselectedObstacle -= HandleOnUnselectedObstacle;
            CityManager.Instance.OnEndedInitialization -= HandleOnEndedInitialization;
            BoosterManager.OnBoosterActive -= HandleOnBoosterActive;
            ClanWarsManager.OnStateChange -= ClanWarsManager_OnStateChange;
        }

        GameFSM.SceneExit -= OnSceneExit;

        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
        GFFOnlineManager.OnInternetConnectionFound -= OnInternetConnectionFound;
        GFFOnlineManager.OnInternetConnectionLost -= OnInternetConnectionLost;
    }

    /// <summary>
    /// When GameFSM reports a scene exit, the floating placement and selection panels and the
    /// name-entry window are closed if they are active, so none of them stays open in the next
    /// scene.
    /// </summary>
    private void OnSceneExit()
    {
        if (placeBuildingsButtons.gameObject.activeSelf)
            placeBuildingsButtons.Close();

        if (buildingSelectedButtons.gameObject.activeSelf)
            buildingSelectedButtons.Close();

        if (obstacleSelectedButtons.gameObject.activeSelf)
            obstacleSelectedButtons.Close();

        if (writeNameWindow.gameObject.activeSelf)
            writeNameWindow.Close(true);
    }
    
    /// <summary>
    /// City-specific setup below runs only when a CityManager exists; otherwise only the base
    /// initialization happens.
    /// </summary>
    public override void Init(UserInfo _user)
    {
        base.Init(_user);

        if (CityManager.Instance == null)
        {
            return;
        }

        if (userName3d != null)
        {
            userName3d.text = _user.customUsername;
            userName3d.ArabicFix();
        }

        // Progress bars are built before icons, and InitializeProgressBars skips selectedBuilding
        // so its bar stays hidden while its selection buttons are open.
        InitializeProgressBars();

        RefreshVipStatus();

        // The manual-task icon cache is cleared before the loop that looks icons up through
        // CreateManualTaskIconIfNeeded.
        ManualTaskIcon.ClearCache();

        foreach (Building _building in CityManager.Instance.buildingsInsideCity)
        {
            // A building still being built gets its icon when it reaches level 1 (HandleOnTaskComplete).
            if (_building.GetLevel() > 0)
                CreateHarvestIcon(_building);
            CreateManualTaskIconIfNeeded(_building);
        }

        activeBoostersComponent.CheckActiveBoosters();

        // The clan-wars button is visible only in the InWar and InPreview states;
        // ClanWarsManager_OnStateChange applies the same rule on later changes.
        clanWarsButton.gameObject.SetActive(ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar || ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview);

        // Both branches reactivate this GameObject. Spectators get the reduced layout, and players
        // get the full one with the spectator HUD hidden.
        if (GameFSM.Instance.isSpectator)
            ConfigureHudForSpectatorMode(_user);
        else
            ConfigureForPlayer(_user);

        starterPackButton.Initialize();
        specialOfferButton.Initialize();
    }

    /// <summary>
    /// Clan UI state is polled every frame rather than driven by events.
    /// </summary>
    private void Update(){
        UpdateClanUI();
    }
    #endregion

    #region MANAGER_EVENTS

    /// <summary>
    /// Particles fly from the XP source to the XP bar. On a level-up during an active tutorial, the
    /// level-up rewards are generated and reported to the tracker with no window. Otherwise the
    /// level-up window opens for the new level.
    /// </summary>
    private void HandleOnAddXp(int _xp, int _level, float _progress, bool _newLevel, Transform _source)
    {
        if (particlesFeedback != null)
        {
            particlesFeedback.Launch(ResourceTypes.XP, _source.position, xpBar.transform, _xp);
        }

        if(_newLevel)
        {
            if(Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
            {
                RewardsRegistry _rewardsRegistry = CityManager.Instance.GenerateCityLevelUpRewards(_level, true);
                EventTracker.Instance.CityLevelUpRewardClaim(_rewardsRegistry);
            }
            else
            {
                OpenCityLevelUp(_level);
            }   
        }
    }

    /// <summary>
    /// In spectator mode, selecting a merchant, season-event merchant, spin or customization
    /// building is ignored, so no selection buttons open for those. In every other case the
    /// building's progress bar is closed while it is selected, and HandleOnUnselectedBuilding
    /// builds it again.
    /// </summary>
    private void HandleOnSelectedBuilding(Building _building)
    {
        if (GameFSM.Instance.isSpectator)
        {
            if (_building.GetComponent<Merchant>() != null ||
                _building.GetComponent<SeasonEventMerchant>() != null ||
                _building.GetComponent<SeasonEventSpin>() != null ||
                _building.GetComponent<CustomizationBuilding>() != null)
                return;
        }

        selectedBuilding = _building;
        buildingSelectedButtons.Open(_building.transform);

        GFFProgressBar _progressBar = GFFProgressBar.EntityHasAProgressBar(_building);
        if (_progressBar != null)
            _progressBar.Close();
    }

    /// <summary>
    /// Restores the progress bar closed on selection; InitializeProgressBar does nothing when the
    /// building has no tracked tasks.
    /// </summary>
    private void HandleOnUnselectedBuilding(Building _building, bool _toMoving)
    {
        selectedBuilding = null;
        buildingSelectedButtons.gameObject.SetActive(false);
        InitializeProgressBar(_building);
    }

    private void HandleOnSelectedObstacle(CityObstacle _obstacle)
    {
        obstacleSelectedButtons.Open(_obstacle.transform);
    }

    private void HandleOnUnselectedObstacle(CityObstacle _obstacle)
    {
        obstacleSelectedButtons.Close();
    }

    /// <summary>
    /// Production tasks never get a progress bar here, and neither do tasks without a source. The
    /// selected building is skipped because its bar stays hidden until it is unselected.
    /// </summary>
    private void HandleOnTaskAdded(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.PRODUCTION)
            return;

        AbstractEntity _entityTarget = _task.GetSource();

        if (_entityTarget == null)
            return;

        if(CityManager.Instance.selectBuildingState.SelectedBuilding != _entityTarget)
            InitializeProgressBar(_entityTarget);
    }

    /// <summary>
    /// Only a non-null source gets an icon; CreateManualTaskIconIfNeeded reuses an existing icon
    /// for the building and sets it up again.
    /// </summary>
    private void HandleOnManualTask(Task<TaskTypes> _task)
    {
        Building _building = (Building)_task.GetSource();

        if (_building != null)
        {
            CreateManualTaskIconIfNeeded(_building);
        }
    }

    /// <summary>
    /// A building that reaches level 1 through an upgrade, training or leveling-up task gets its
    /// harvest icon now, matching Init, which only creates icons for levels above 0. The check is
    /// for exactly 1, so later upgrades of the same building do not add another icon here.
    /// </summary>
    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.UPGRADE || 
            _task.type == TaskTypes.TRAINING ||
            _task.type == TaskTypes.LEVELING_UP)
        {
            Building _building = _task.GetTarget() as Building;
            if (_building != null && _building.GetLevel() == 1)
            {
                CreateHarvestIcon(_building);
            }
        }
    }

    private void HandleOnBoosterActive(BoosterType type)
    {
        activeBoostersComponent.CheckActiveBoosters();
    }

    /// <summary>
    /// Resets the badge on the clicked object to "0" when it has one, then opens the support
    /// conversation and logs the event.
    /// </summary>
    public void WriteYourOpinionClick(GameObject source)
    {
        if (source != null)
        {
            HelpShiftNotificationBadge badge = source.GetComponent<HelpShiftNotificationBadge>();
            if (badge != null)
            {
                badge.UpdateBadge("0");
            }
        }

        GameFSM.Instance.HelpShiftProperty.ShowConversation();
        EventTracker.Instance.SimpleEvent("Mailto CityHud");
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    private void Building_BonusRegistered(Building _building, SculptorStatue _statue)
    {
    }

    private void GameFSM_OnOnlineInitialized()
    {
    }

    private void OnInternetConnectionFound()
    {
    }

    private void OnInternetConnectionLost()
    {
    }

    /// <summary>
    /// Only a valid purchase refreshes the VIP badge, but the savings button is offered a chance to
    /// re-enable after every purchase callback.
    /// </summary>
    private void ShopManager_Instance_OnGHPurchaseSuccesfull(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        if(_isValid)
        {
            RefreshVipStatus();
        }

        if(hardCoinsSavingsButton != null)
        {
            hardCoinsSavingsButton.TryToEnableButton();
        }
    }

    #endregion

    #region INIT

    /// <summary>
    /// Walks every active task and builds a bar for its source unless that source is the selected
    /// building. A source with several tasks is passed in once per task; EntityHasAProgressBar lets
    /// the later passes reuse the first bar.
    /// </summary>
    private void InitializeProgressBars()
    {
        Dictionary<string, Task<TaskTypes>> _activeTasks = TaskManager<TaskTypes>.Instance.GetAllActiveTasks();

        foreach (var _task in _activeTasks)
        {
            if (_task.Value.GetSource() != null && _task.Value.GetSource() != selectedBuilding)
            {
                InitializeProgressBar(_task.Value.GetSource());
            }
        }
    }
    
    /// <summary>
    /// Collects the source's active tasks of five types and returns when all five lists are empty.
    /// Otherwise it reuses the existing bar or instantiates one under canvas child 1. The second
    /// list given to InitBar depends on the building type. Example: a training building with 0
    /// training tasks and 2 leveling tasks gets the upgrade list plus those 2 leveling tasks.
    /// </summary>
    private void InitializeProgressBar(AbstractEntity _source)
    {
        List<Task<TaskTypes>> _upgradeTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_source, TaskTypes.UPGRADE);
        List<Task<TaskTypes>> _healingTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_source, TaskTypes.HEALING);
        List<Task<TaskTypes>> _trainingTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_source, TaskTypes.TRAINING);
        List<Task<TaskTypes>> _levelingTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_source, TaskTypes.LEVELING_UP);
        List<Task<TaskTypes>> _statueTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_source, TaskTypes.BUILDING_STATUE);

        if (_upgradeTasks.Count == 0 && _healingTasks.Count == 0 && _trainingTasks.Count == 0 && _levelingTasks.Count == 0 && _statueTasks.Count == 0)
            return;

        GFFProgressBar _progressBar = GFFProgressBar.EntityHasAProgressBar(_source);
        if (_progressBar == null)
        {
            _progressBar = Instantiate(progressBarPrefab);
            // Passing false keeps the bar's local values, so it is laid out by the canvas rather
            // than keeping its prefab world position.
            _progressBar.transform.SetParent(transform.GetChild(1), false);
        }

        if (_source.GetComponent<Infirmary>() != null)
        {
            _progressBar.InitBar(_source, _upgradeTasks, _healingTasks);
        }
        else if(_source.GetComponent<TrainingBuilding>() != null)
        {
            if (_trainingTasks.Count > 0)
            {
                _progressBar.InitBar(_source, _upgradeTasks, _trainingTasks);
            }
            else
            {
                _progressBar.InitBar(_source, _upgradeTasks, _levelingTasks);
            }
        }
        else
        {
            // Apart from infirmaries, training buildings and sculptors, a bar is initialized only
            // when there are upgrade tasks.
            if (_source.GetComponent<Sculptor>() != null)
            {
                _progressBar.InitBar(_source, _upgradeTasks, _statueTasks);
            }
            else if (_upgradeTasks.Count > 0)
            {
                _progressBar.InitBar(_source, _upgradeTasks);
            }
        }
    }

    #endregion

    #region MENUS

    /// <summary>
    /// Headquarters are checked first, so a headquarters that is also a SculptorStatue opens the
    /// headquarters window.
    /// </summary>
    public void OpenSelectedBuildingWindow(Building _building)
    {
        if (_building.isHeadQuarter)
        {
            headquarterSelectedWindow.Open(_building);
        }
        else
        {
            if (_building as SculptorStatue != null)
            {
                sculptorStatueSelectedWindow.Open(_building);
            }
            else
            {
                buildingSelectedWindow.Open(_building);
            }	
        }
    }

    /// <summary>
    /// The first matching component in this chain decides the window, so the order matters for a
    /// building carrying more than one. Highlighted fighter and context only reach the infirmary,
    /// training and gladiator-residence windows. A null building opens nothing.
    /// </summary>
    public void OpenSpecialBuildingWindow(Building _building, CityFighter _highlightFighter = null, string _context = null)
    {
        if (_building == null)
            return;

        if (_building.GetComponent<Armory>() != null)
        {
            armoryWindow.Open(_building);
        }
        else if (_building.GetComponent<Sculptor>() != null)
        {
            sculptorWindow.Open(_building.GetComponent<Sculptor>());
        }
        else if (_building.GetComponent<Infirmary>() != null)
        {
            infirmaryWindow.Open(_building, _highlightFighter, _context);
        }
        else if (_building.GetComponent<HeroResidence>() != null)
        {
            heroesResidenceWindow.Open();
        }
        else if (_building.GetComponent<TrainingBuilding>() != null)
        {
            trainingWindow.Open(_building, _highlightFighter, _context);
        }
        else if (_building.GetComponent<GladiatorResidence>() != null)
        {
            userFightersWindow.Open(_building, _highlightFighter, _context);
        }
        else if (_building.GetComponent<Forge>() != null)
        {
            forgeWindow.Open(_building);
        }
        else if (_building.GetComponent<Merchant>() != null)
        {	
            merchantWindow.Open();
        }
        else if (_building.GetComponent<Storehouse>() != null)
        {
            storehouseWindow.Open(_building.GetComponent<Storehouse>());
        }
        else if (_building.GetComponent<SeasonEventMerchant>() != null)
        {
            seasonEventMerchantWindow.Open();
        }
        else if (_building.GetComponent<SeasonEventSpin>() != null)
        {
            seasonEventSpinWindow.Open();
        }
        else if (_building.GetComponent<ClanBuilding>() != null)
        {
            clanWindow.Open(_building);
        }
        else if (_building.GetComponent<Alchemist>() != null)
        {
            alchemisWindow.Open(_building);
        }
        else if (_building.GetComponent<CustomizationBuilding>() != null)
        {
            // The customization window opens, and is tracked, only when the player owns at least
            // one gladiator; with none or a null list, nothing happens.
            List<CityFighter> _gladiators = CityManager.Instance.GetAllGladiators();
            if (_gladiators != null && _gladiators.Count > 0)
            {
                customizationSelectWindow.Open(_building);
                EventTracker.Instance.OpenTintMerchant();
            }
        }
    }

    /// <summary>
    /// Only a building that is a Sculptor opens the deploy window; any other or null building does
    /// nothing.
    /// </summary>
    public void OpenDeployStatueWindow(Building building, SculptorStatue sculptorStatue = null)
    {
        Sculptor sculptor = null;
        if (building as Sculptor != null)
            sculptor = building as Sculptor; 

        if (sculptor != null)
        {
            sculptorDeployWindow.Open(sculptor, sculptorStatue);
        }
    }

    public void OpenCityLevelUp(int _newLevel)
    {
        levelUpWindow.Open(_newLevel);
    }

    public void OpenPendingRewardsWindow(RewardsRegistry _rewardsRegistry)
    {
        pendingRewardsWindow.Open( _rewardsRegistry); 
    }

    public void OpenPendingGiftsRewardsWindow(RewardsRegistry _rewardsRegistry)
    {
        pendingGiftRewardsWindow.Open(_rewardsRegistry);
    }

    public void OpenMerchantsRewardsWindow(RewardsRegistry _rewardsRegistry, string _chestPath)
    {
        merchantRewardsWindow.Open(_rewardsRegistry, _chestPath);
    }

    public void OpenRateWindow()
    {
        rateWindow.Open();
    }

    /// <summary>
    /// The building only gates the call: the hiring window opens without it, and only when the
    /// building is a GladiatorResidence.
    /// </summary>
    public void OpenHireGladiator(Building _building)
    {
        GladiatorResidence _residence = null;
        if (_building != null)
        {
            _residence = _building as GladiatorResidence;
        }

        if (_residence != null)
        {
            gladiatorHiringWindow.Open();   
        }
    }

    public void OpenPromoteFighter(CityFighter _cityFighter, bool _levelUpAnimation, TrainingBuilding _trainingBuilding = null, string _fromWHere = "")
    {
        FighterWindow.OpenPromoteFighter(_cityFighter, _levelUpAnimation, _trainingBuilding, false, _fromWHere);
    }

    /// <summary>
    /// Returns the shared name-entry window so the caller can keep working with it after opening.
    /// </summary>
    public WriteTextWindow OpenWriteTextWindow(string _initialText, string _titleKey, int _charactersLimit, WriteTextWindow.TextValidator _texValidator, params Text[] _inputTexts)
    {
        writeNameWindow.Open(_initialText, _titleKey, _charactersLimit, _texValidator, _inputTexts);
        return writeNameWindow;
    }

    /// <summary>
    /// Already-open windows are left alone, so repeated calls do not reopen them.
    /// </summary>
    public void OpenMultiplayerResultsWindow(bool _newOnes)
    {
        if(!multiplayerResultsWindow.IsOpened)
            multiplayerResultsWindow.Open(_newOnes);
    }

    public void OpenOnlineMessagesWindow()
    {
        if(!onlineMessageAndSocialWindow.IsOpened)
            onlineMessageAndSocialWindow.Open();
    }

    /// <summary>
    /// Only a real division change opens the window, and fame is refreshed only when it opens.
    /// Example: (3, 3) does nothing, while (3, 2) opens it once and does nothing more until it is
    /// closed.
    /// </summary>
    public void OpenDivisionChangeWindow(int _currentDivision, int _newDivision)
    {
        if(_newDivision != _currentDivision)
        {
            if(!divisionChangeWindow.IsOpened)
            {
                divisionChangeWindow.Open(_currentDivision, _newDivision);
                RefreshFame();
            }
        }
    }

    /// <summary>
    /// Every open GFFWindow is closed first. The open-again flag is set before Open so it applies
    /// to this opening.
    /// </summary>
    public void OpenGladiatorPresentationWindow(FighterData _fighter, bool _showOffMode, StatueSO _statue = null, bool _consumeStatue = true, bool _hireHeroe = false, bool disableOpenAgainButton = false)
    {
        GFFWindow.CloseAll();

        if (disableOpenAgainButton)
        {
            gladiatorPresentationWindow.DisableOpenAgainButtonForNextOpening();
        }

        gladiatorPresentationWindow.Open(_fighter, _showOffMode, _statue, _consumeStatue, _hireHeroe);
    }

    public void OpenOnlineMessage(global::OnlineMessage _message)
    {
        onlineMessageAndSocialWindow.Open(_message);
    }

    public void OpenSkillSelectionWindow(FighterData _fighter, int _skillLevel, Action<SkillScriptableObject, int> _selectedCallback, Transform _targetSkillAnchor, params SkillScriptableObject[] _availableSkills)
    {
        skillSelectionWindow.Open(_fighter, _skillLevel, _selectedCallback, _targetSkillAnchor, _availableSkills);
    }

    public void DisableResourcesHud()
    {
        resourcesHud.SetActive(false);
    }

    public void ActivateResourcesHud()
    {
        resourcesHud.SetActive(true);
    }

    /// <summary>
    /// Hiding is direct, while showing goes through TryToEnableButton, which decides whether the
    /// button appears.
    /// </summary>
    public void TogglePiggyBankButton(bool enable)
    {
        if (hardCoinsSavingsButton == null)
        {
            return;
        }

        if (enable)
        {
            hardCoinsSavingsButton.TryToEnableButton();
        }
        else
        {
            hardCoinsSavingsButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Thumbnails come from the pool registered in Start and are placed under canvas child 0 with
    /// their local coordinates kept.
    /// </summary>
    public GladiatorThumbnail CreateGladiatorThumbnail(TrainingBuilding _building, string _thumbId, string _fighterName, GameObject _obj, string _thumbType)
    {
        GladiatorThumbnail _thumbnail = PoolManager.Get<GladiatorThumbnail>(thumbnailGladiator.gameObject, Vector3.zero, Quaternion.identity);

        _thumbnail.transform.SetParent(transform.GetChild(0), false);
        _thumbnail.Setup(_building, _thumbId, _fighterName, _obj, _thumbType);

        return _thumbnail; 
    }
    #endregion

    #region MENU FUNCTIONALITY

    /// <summary>
    /// Buildings without a production component get no harvest icon.
    /// </summary>
    private void CreateHarvestIcon(Building _building)
    {
        ProductionBuilding _production = _building.GetProduction();

        if (_production != null)
        {
            HarvestIcon _harvest = Instantiate(harvestIcon);
            _harvest.transform.SetParent(transform.GetChild(0), false);
            _harvest.Setup(_production);
        }
    }

    /// <summary>
    /// Instantiates a manual-task icon under canvas child 0 only when none exists for the building,
    /// otherwise fetches the existing one; Setup runs in both cases.
    /// </summary>
    private void CreateManualTaskIconIfNeeded(Building _building)
    {
        ManualTaskIcon _manual = null;
        if (!ManualTaskIcon.ManualTaskIconAlreadyExist(_building))
        {
            _manual = Instantiate(manualTaskIcon);
            _manual.transform.SetParent(transform.GetChild(0), false);
        }
        else
        {
            _manual = ManualTaskIcon.GetManualTaskIcon(_building);
        }

        _manual.Setup(_building);
    }

    #endregion

    #region BUTTON CALLBACKS

    /// <summary>
    /// The city state machine is forced to its idle state before the construction window opens.
    /// </summary>
    private void OpenBuildingSelection(GameObject _source)
    {
        CityManager.Instance.Fsm.ChangeState(CityManager.Instance.idleState);

        constructionWindow.Open();
    }

    private void GoToMapScene(GameObject _source)
    {
        EventTracker.Instance.UIInteraction("GoTo", "WorldMap", "Scene");
        GameFSM.Instance.GoToMapScene();
    }

    private void GoToClanWars(GameObject _source)
    {
        EventTracker.Instance.UIInteraction("GoTo", "ClanWars", "Scene");

        GameFSM.Instance.GoToClanWarsScene();
    }

    /// <summary>
    /// Ignored while any tutorial is active.
    /// </summary>
    private void OpenHardCoinsSavingsWindow(GameObject _source)
    {
        if(Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
            return;

        hardCoinsSavingsWindow.Open();
    }

    #endregion

    #region HUD CONTAINERS MODIFIERS

    /// <summary>
    /// The layer's enum value is used directly as a child index, so the CanvasLayer order must
    /// match the order of this object's children.
    /// </summary>
    public CanvasGroup GetHudLayerGroup(CanvasLayer _layer)
    {
        Transform _layerObject = this.transform.GetChild((int)_layer);
        return _layerObject.GetComponent<CanvasGroup>();
    }

    #endregion

    #region BONUS

    /// <summary>
    /// Turning on adds at most one label per building, tracked in bonusesLabels. Turning off with a
    /// null statue releases every label; with a statue, only that building's label. Labels are
    /// released by letting them auto-disable rather than by destroying them.
    /// </summary>
    public void ToggleBonusLabels(SculptorStatue _statue, Building _building, bool _toggle)
    {
        if (_toggle)
        {
            if (!bonusesLabels.ContainsKey(_building))
            {
                float _bonus = 0;
                _building.GetBonus(_statue.bonusType, true, _statue.additiveBonus, out _bonus);
                // Additive bonuses are shown as-is, multipliers as 1 minus the value. Example:
                // additive 0.15 shows "+15%", and a multiplier of 0.8 shows "+20%".
                float _percentage = _statue.additiveBonus ? _bonus : 1 - _bonus;
                int _bonusToShow = Mathf.RoundToInt(_percentage * 100);
                string _bonusString = string.Format("+{0}%", _bonusToShow);


                FloatingLabel _label = FloatingLabelManager.Instance.ShowLabel(_bonusString, bonusTextColor, _building.transform, 0.3f, false);
                // autoDisable is turned off so the label stays until this method releases it.
                _label.autoDisable = false;

                bonusesLabels.Add(_building, _label);
            }
        }
        else
        {
            if (_statue == null)
            {
                foreach (var _label in bonusesLabels)
                {
                    _label.Value.autoDisable = true;
                }

                bonusesLabels.Clear();
            }
            else
            {
                if (bonusesLabels.ContainsKey(_building))
                {
                    bonusesLabels[_building].autoDisable = true;
                    bonusesLabels.Remove(_building);
                }
            }
        }
    }

    #endregion

    #region VIP
    /// <summary>
    /// The VIP badge simply mirrors the stored VIP flag; it is refreshed on Init and after valid
    /// purchases.
    /// </summary>
    private void RefreshVipStatus()
    {
        vipPlayer.SetActive(GameFSM.gameData.GetImVIP());
    }

    #endregion

    #region HUD_MODES

    /// <summary>
    /// The argument goes straight to SetActive, so true shows the object and the default false
    /// hides it; the two methods below work the same way.
    /// </summary>
    public void HideCityHud(bool _hide = false)
    {
        hud.SetActive(_hide);
    }

    public void HideFloatingBack(bool _hide = false)
    {
        floatingBack.SetActive(_hide);
    }

    public void HideFloatingFront(bool _hide = false)
    {
        floatingFront.SetActive(_hide);
    }

    /// <summary>
    /// Spectators lose the resources bar, the main HUD and the back floating layer, and the
    /// spectator HUD is initialized with the visited user's info.
    /// </summary>
    public void ConfigureHudForSpectatorMode(UserInfo _userInfo)
    {
        base.gameObject.SetActive(true);
        DisableResourcesHud();
        HideCityHud(false);
        HideFloatingBack(false);
        spectatorHud.GetComponent<SpectatorHud>().Init(_userInfo);
    }

    /// <summary>
    /// Reverses the spectator layout and hides the spectator HUD.
    /// </summary>
    public void ConfigureForPlayer(UserInfo _userInfo)
    {
        base.gameObject.SetActive(true);
        ActivateResourcesHud();
        HideCityHud(true);
        HideFloatingBack(true);
        spectatorHud.SetActive(false);
    }

    #endregion

    #region CLAN

    /// <summary>
    /// Stores the state in clansEnabled, which UpdateClanUI compares with UIClan.IsAvailable every
    /// frame. Disabling also closes an open chat.
    /// </summary>
    public void EnableClanUI(bool state = true)
    {
        clansEnabled = state;

        chatButton.gameObject.SetActive(state);
        uiClan.gameObject.SetActive(state);

        if (uiClanChat.IsOpen && !state)
        {
            uiClanChat.Close();
        }
    }

    /// <summary>
    /// Nothing happens until clansUnlocked is set. EnableClanUI shows the chat button whenever
    /// clans are enabled, and the check below then narrows it to players who have a clan. An open
    /// chat closes when the clan is lost.
    /// </summary>
    public void UpdateClanUI()
    {
        if (clansUnlocked)
        {
            if (clansEnabled != UIClan.IsAvailable)
            {
                EnableClanUI(UIClan.IsAvailable);
            }

            if (clansEnabled)
            {
                bool _hasClan = Clan.HasClan;

                if (CityManager.Instance.cityClanBanner != null)
                {
                    CityManager.Instance.cityClanBanner.CheckIfActivationIsNeeded();
                }

                if (chatButton.gameObject.activeSelf != _hasClan)
                {
                    chatButton.gameObject.SetActive(_hasClan);
                }

                if (!_hasClan && uiClanChat.IsOpen)
                {
                    uiClanChat.Close();
                }
            }
        }
    }
    #endregion

    #region ClanWar

    /// <summary>
    /// Same visibility rule as in Init: the button shows only in the InWar and InPreview states.
    /// </summary>
    private void ClanWarsManager_OnStateChange(ClanWarState _oldState, ClanWarState _newState)
    {
        if (clanWarsButton != null)
        {
            clanWarsButton.gameObject.SetActive(_newState == ClanWarState.InWar || _newState == ClanWarState.InPreview);
        }
    }
    #endregion

    #region CANVAS_ORDER_RESCUE

    /// <summary>
    /// One entry per transform moved to the front canvas, holding what is needed to put it back;
    /// entries are matched through ContainThis.
    /// </summary>
    List<CityHudCanvasObjectCache> m_cacheObjectsAndParents = new List<CityHudCanvasObjectCache>();
    /// <summary>
    /// Transforms already cached are skipped, so a second call does not record the front canvas as
    /// their original parent. Afterwards any transform named "AreaToClickAndOpenChest" is moved to
    /// the last sibling so it draws above the others.
    /// </summary>
    public void SetObjectsToCanvasFront(params Transform[] canvasObjects)
    {
        int i = 0;
        while (i < canvasObjects.Length)
        {
            if(m_cacheObjectsAndParents.Find(x => x.ContainThis(canvasObjects[i])) != null)
            {
                //No hago nada porque ya se ha cacheado y ya estÃ¡ en el hud de front
            }
            else
            {
                //Guardo toda la informaciÃ³n del elemento en cache para restaurarla
                CityHudCanvasObjectCache cache = new CityHudCanvasObjectCache(canvasObjects[i]);
                m_cacheObjectsAndParents.Add(cache);
                //Pongo el elemento en el hud de front
                canvasObjects[i].parent = m_hudCanvasFront;
            }

            i++;
        }

        for (int c = 0; c < canvasObjects.Length; c++)
        {
            if(canvasObjects[c].name == "AreaToClickAndOpenChest")
            {
                canvasObjects[c].SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Only cached transforms are restored and removed from the cache; any others are ignored.
    /// </summary>
    public void ReturnObjectsToOriginalCanvas(params Transform[] canvasObjects)
    {
        int i = 0;
        while (i < canvasObjects.Length)
        {
            CityHudCanvasObjectCache result = m_cacheObjectsAndParents.Find(x => x.ContainThis(canvasObjects[i]));
            if(result != null)
            {
                result.ReturnToOriginalParent();
                m_cacheObjectsAndParents.Remove(result);
            }
            i++;
        }
    }

    /// <summary>
    /// Entries whose object is no longer valid are skipped, but the whole cache is cleared either
    /// way.
    /// </summary>
    public void ReturnAllObjectsToOriginalCanvas()
    {
        for (int i = 0; i < m_cacheObjectsAndParents.Count; i++)
        {
            if(m_cacheObjectsAndParents[i].IsValid())
            {
                m_cacheObjectsAndParents[i].ReturnToOriginalParent();
            }
        }
        m_cacheObjectsAndParents.Clear();
    }

    /// <summary>
    /// Walks backwards so that removing an entry does not shift the entries still to be visited.
    /// </summary>
    public void RemoveMissedCacheObjects()
    {
        int count = 0;
        for(int i = m_cacheObjectsAndParents.Count - 1; i >= 0; i--)
        {
            if(!m_cacheObjectsAndParents[i].IsValid() )
            {
                m_cacheObjectsAndParents.Remove(m_cacheObjectsAndParents[i]);
                count++;
            }
        }
    }
    #endregion
}
