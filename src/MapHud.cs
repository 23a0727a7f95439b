/*
 * Persistent world-map HUD kept as a single instance across scene loads. Awake builds its windows
 * on the window and chat layers and wires the last-mission and savings buttons. Init subscribes
 * the mission button, chest, city and notification handlers, and OnDestroy removes some of them.
 * Scene loads show the HUD only in "WorldMap". Mission clicks open the campaign or challenge info
 * window; single-player events are first checked for availability, then either pay out their
 * rewards or open an event window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class MapHud : ResourceHud 
{
    public static MapHud Instance { get; private set; }

	protected override void Awake () 
    {
		base.Awake();

        if (Instance == null)
        {
            Instance = this;
            // The whole root object persists, so every window created below as a child survives
            // scene changes with it.
            DontDestroyOnLoad(transform.root.gameObject);
        }
        else
        {
            Destroy(transform.root.gameObject);
            // Returning here keeps a duplicate from creating windows or subscribing to buttons
            // before it is destroyed.
            return;
        }

        campaignMissionWindow = CreateChild<MissionInfoWindow>(campaignMissionWindow, CanvasLayer.WINDOWS, true);
        randomMissionWindow = CreateChild<MissionInfoWindow>(randomMissionWindow, CanvasLayer.WINDOWS, true);
        singlePlayerEventWindow = CreateChild<SinglePlayerEventWindow>(singlePlayerEventWindow, CanvasLayer.WINDOWS, true);
        singlePlayerEventWithLivesWindow = CreateChild<SinglePlayerEventWithLivesWindow>(singlePlayerEventWithLivesWindow, CanvasLayer.WINDOWS, true);
        yesONoWindow = CreateChild<YesNoWindow>(yesONoWindow, CanvasLayer.WINDOWS, true);
        stageInfoWindow = CreateChild<StageInfoWindow>(stageInfoWindow, CanvasLayer.WINDOWS, true);
        // The buy window field is set from a GetComponent call on what CreateChild returns, unlike
        // the other fields.
        buyHardWindow = CreateChild<GFFBuyHardWindow>(buyHardWindow, CanvasLayer.WINDOWS, true).GetComponent<GFFBuyHardWindow>();        
		worldMapRewardsWindow = CreateChild<WorldMapRewardsWindow> (worldMapRewardsWindow, CanvasLayer.WINDOWS, true);
        uiClanChat = CreateChild<UIClanChat>(uiClanChat, CanvasLayer.CHAT, true);

        hardCoinsSavingsWindow = CreateChild<HardCoinsSavingsWindow>(hardCoinsSavingsWindow, CanvasLayer.WINDOWS, true);

        goToLastMissionButton.OnClickEvent += GoToLastMissionButton_OnClickEvent;

        dialogManager = new DialogManager();

        if (chatButton != null)
            chatButton.SetClanChat(uiClanChat);
        // The chat is given to the chat button first and then starts closed.
        uiClanChat.Close();

        if (hardCoinsSavingsButton != null)
        {
            hardCoinsSavingsButton.UpdateSavings(HardCoinsSavingsController.Instance.GetSavings());
            hardCoinsSavingsButton.button.OnClickEvent += OpenHardCoinsSavingsWindow;
        }
    }
    
	protected override void OnDestroy() 
    {    
		base.OnDestroy();

		// Only the live instance clears the static reference, so a destroyed duplicate cannot wipe
		// it.
		if(Instance == this)
            Instance = null;

		// The removals are tied to isSetup, so they run only if Init has done its guarded
		// subscriptions.
		if(isSetup) 
        {    
			isSetup = false;
            cityBtn.OnClickEvent -= OnCityTouch;
            goToLastMissionButton.OnClickEvent -= GoToLastMissionButton_OnClickEvent;
			AbstractMissionButton.OnMissionButtonClicked -= HandleOnMissionButtonClicked;
			MissionChestInMap.OnMissionChestOpened -= HandleOnMissionChestOpened;
		}      
    }

    /// <summary>
    /// The active scene's name decides visibility; the index argument is unused.
    /// </summary>
    public void OnLevelWasLoaded(int levelIndex)
    {
        Scene scene = SceneManager.GetActiveScene();
        switch (scene.name)
        {
            case "WorldMap":
                if (!transform.root.gameObject.activeSelf)
                {
                    transform.root.gameObject.SetActive(true);
                    // Start is called by hand after reactivation so the HUD refreshes for the map
                    // it returns to.
                    Start();
                }
                break;
            default:
                if (transform.root.gameObject.activeSelf)
                    transform.root.gameObject.SetActive(false);
                break;
        }
    }
    
	public override void Init(UserInfo _user) 
    {
		base.Init (_user);
		
        // This subscription sits outside the isSetup guard, as a scene exit drops it; the HUD outlives its scenes and
        // is initialized in each, so an earlier subscription goes first and a click reaches it once.
        AbstractMissionButton.OnMissionButtonClicked -= HandleOnMissionButtonClicked;
        AbstractMissionButton.OnMissionButtonClicked += HandleOnMissionButtonClicked;

        // isSetup keeps these subscriptions from piling up when Init runs again.
        if(!isSetup)
        {
            cityBtn.OnClickEvent += OnCityTouch;

            notificationsBtn.OnClickEvent += OnNotificationsTouch;
            hideNotificationsBtn.OnClickEvent += OnNotificationsTouch;

            MissionChestInMap.OnMissionChestOpened += HandleOnMissionChestOpened;
            isSetup = true;
        }
    }
	
	void HandleOnMissionChestOpened (MissionChestInMap _chest, RewardsRegistry _rewards)
    {        
        // Every open window is closed before the rewards window, so it does not stack on top of
        // another.
        GFFWindow.CloseAll(null);
		worldMapRewardsWindow.Open (_rewards);
	}    

	void HandleOnMissionButtonClicked (AbstractMissionButton _missionButton)
    {
        MissionInfoWindow missionInfoWindow = null;

        // While any window is open, mission clicks are ignored.
        if (GFFWindow.GetOpenedWindows() > 0)
            return;

        if (_missionButton.missionType == MatchTypes.CAMPAIGN || _missionButton.missionType == MatchTypes.CHALLENGE)
        {
            missionInfoWindow = null;
            // The outer test already limits this to CAMPAIGN or CHALLENGE, so default is only a
            // fallback to the random window.
            switch(_missionButton.missionType)
            {
                case MatchTypes.CAMPAIGN:
                    missionInfoWindow = campaignMissionWindow;
                    break;
                case MatchTypes.CHALLENGE:
                default:
                    missionInfoWindow = randomMissionWindow;
                    break;
            }

            missionInfoWindow.Setup(_missionButton.mapMission);
            missionInfoWindow.Open();
        }
        else if (_missionButton.missionType == MatchTypes.SINGLE_PLAYER_EVENT)
        {
            string data;
            // When the event is unavailable, data carries the text shown as the error.
            bool isAvailable = _missionButton.liveEvent.MeetPublicPreRequiremenets(out data);
            if (!isAvailable)
            {
                ErrorMessageManager.Instance.ShowError(data, true);
                return;
            }

            if (_missionButton.liveEvent.HasFinished())
            {
                // The rewards are looked up through LiveEventManager's current event, not through
                // the clicked button's event.
                LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(LiveEventManager.Instance.currentEvent.GetEventDataID());
                RewardsRegistry registry = liveEventData.eventReward.LoadRegistry();

                SinglePlayerEventMissionButton eventMission = _missionButton as SinglePlayerEventMissionButton;
                // The rewards are claimed before the window opens. A missing registry shows an
                // error and claims nothing.
                if (registry != null)
                {                    
                    eventMission.OnEventClaimRewards();
                    Instance.worldMapRewardsWindow.Open(registry);
                }
                else
                {                    
                    ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("LIVE_EVENT_REWARD_ERROR"), true);
                }
            }
            else
            {    
                // Events with attempts left open the window that tracks lives; the others open the
                // plain event window.
                if (_missionButton.liveEvent.GetLiveAttemps() > 0)
                    singlePlayerEventWithLivesWindow.Open(_missionButton.liveEvent, _missionButton as SinglePlayerEventMissionButton);
                else
                    singlePlayerEventWindow.Open(_missionButton.liveEvent);
            }
        }
    }

    private void OnCityTouch (GameObject _source)
    {
        EventTracker.Instance.UIInteraction("GoTo", "City", "Scene");
        GameFSM.Instance.GoToCityScene();
    }
    
    private void OnNotificationsTouch(GameObject _source)
    {
        // The list shows only when the source is notificationsBtn; a click on hideNotificationsBtn
        // hides it.
        notificationsList.SetActive(notificationsBtn.gameObject == _source);
    }
    
    public BossDialog ShowDialog(string _dialog, CityFighter _fighter)
    {
        FighterEquipment fighterEquipment = _fighter.GetComponent<FighterEquipment>();

        // Dialog prefab
        BossDialog dialogContainer = (BossDialog)dialogManager.ShowDialog(fighterEquipment.helmetAnchor, bossMapDialogPrefab, 50f, true, Dialog.DialogPosition.UP);

        // Boss name
        string name = string.Empty;
        // Hero names are localization keys; other fighters' names are shown as stored.
        if (_fighter.Data.type != FighterTypes.HERO)
            name = _fighter.Data.name;
        else
            name = RebornLocalization.Get(_fighter.Data.name);

        dialogContainer.bossName.text = name;
        RebornLocalizationExt.ArabicFix(dialogContainer.bossName);

        // Boss dialog ontent
        CombatDialogContainer cmbDialogContainer = dialogContainer.GetComponent<CombatDialogContainer>();
        cmbDialogContainer.Init(RebornLocalization.Get(_dialog));

        return dialogContainer;
    }

    private void GoToLastMissionButton_OnClickEvent(GameObject _source)
    {
        Transform btnTransform = null;
        // Without a last campaign mission button, the caravan button becomes the focus target.
        if (MapManager.Instance.LastCampaignMission3DButton != null)
            btnTransform = MapManager.Instance.LastCampaignMission3DButton.transform;
        else
            btnTransform = MapManager.Instance.Caravan3DButton.transform;

        EventTracker.Instance.UIInteraction("Button", "GoToLastMission", "Map");

        // The tracking event is sent before this check, so it fires even when there is no target.
        if (btnTransform == null)
            return;

        // DOKill(true) completes any running tween first, so the punch starts from the resting
        // scale. The punch waits 0.9 of the camera's travel time (1 s of travel gives 0.9 s) and
        // plays the flag sound as it starts.
        btnTransform.transform.DOKill(true);
        btnTransform.transform.DOPunchScale(Vector3.one * 1.2f, 0.3f).SetDelay(timeToFocusOnNextMission * 0.9f).OnStart(() => SoundManager.Instance.Play2DSound(goToLastMissionFlagSound, SoundManager.SoundMangerAudiomixers.FX));

        CameraBehaviour.Instance.GoTo(btnTransform.position, 0.1f, true, timeToFocusOnNextMission);
    }

    private void OpenHardCoinsSavingsWindow(GameObject _source)
    {        
        // The savings window does not open while any tutorial is active.
        if (Tutorial.Instance != null)
            if (Tutorial.Instance.IsSomeTutorialActive())
                return;

        hardCoinsSavingsWindow.Open();
    }
}
