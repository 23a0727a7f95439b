/*
 * Shows one live event in a single-player event window and moves it through preview, live and
 * completed states on a one-second countdown driven by server time. Open loads the player's event
 * data, stores the HQ level on first open, requests the background image, adds one combat frame
 * chosen by the event's chained type, then enters Completed or Preview mode. Each mode sets which
 * timer objects are shown and which Text the countdown writes to, then schedules SetTimer every
 * second. SetTimer switches Preview to Live, or closes the window, once the target date has
 * passed. In Live mode the attack button leads to combat, either directly or after a hard-currency
 * purchase, and Close undoes what Open set up.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Used by calling Open(SerializableLiveEvent) and leaving through Close. Several fields set in
/// Open (liveEvent, eventData, nextStageNumber) are read by the later callbacks, so those callbacks
/// assume Open has already run.
/// </summary>
public class SinglePlayerEventWindow : GFFWindow
{
    /// <summary>
    /// Preview counts down to the event start; Live and Completed both count down to the event end.
    /// </summary>
    public enum WindowMode
    {
        Preview,
        Live,
        Completed
    }

    [HideInInspector]
    public SerializableLiveEvent liveEvent;
    [HideInInspector]
    public Image eventBackground;
    [HideInInspector]
    public LiveEventData eventData;
    [HideInInspector]
    public bool showMapResources = false;
    /// <summary>
    /// Written by each mode method and read by SetTimer to choose both the target date and the next
    /// state.
    /// </summary>
    public WindowMode windowMode;

    public Transform framePlaceHolder;

    public CombatmWindowFrame combatFrame;
    public SeasonCombatWindowFrame seasonCombatFrame;
    public ChainedCombatWindowFrame chainedCombatFrame;
    /// <summary>
    /// These clones are set only by the matching match-mode method, and each stays null until that
    /// method runs; the mode methods null-check chainedCombatFrameClone before using it.
    /// </summary>
    [HideInInspector]
    public CombatmWindowFrame combatFrameClone;
    [HideInInspector]
    public SeasonCombatWindowFrame seasonCombatFrameClone;
    [HideInInspector]
    public ChainedCombatWindowFrame chainedCombatFrameClone;
    public SeasonCombatWindowFrame seasonWithoutCarnivalCombatFrame;
    [HideInInspector]
    public SeasonCombatWindowFrame seasonWithoutCarnivalClone;

    public Text title;
    public MissionTitleAndDescriptionTooltupButton tooltip;

    public GFFMultiResourceButton combatButton;
    public RewardButton specialOfferButton;

    public GameObject previewTimer;
    public GameObject liveTimer;
    public GameObject completedTimer;
    public GameObject seasonPreviewTimer;
    public GameObject seasonCompletedTimer;
    public GameObject eventSeasonDailyTimerComplete;


    /// <summary>
    /// This is the label SetTimer writes into. Each mode method points it at a different Text, so
    /// it must be set before the first SetTimer call.
    /// </summary>
    public Text textToShowTimer;
    public Text eventPreviewDateValue;
    public Text eventLiveDateValue;
    public Text eventCompletedDateValue;
    public Text seasonEventPreviewDateValue;
    public Text seasonEventCompletedDateValue;
    public Text seasonCompleteDailyCombatsValue;

    /// <summary>
    /// Collects the frame objects instantiated for this window so that Close can destroy them.
    /// </summary>
    private List<GameObject> garbage = new List<GameObject>();

    /// <summary>
    /// This is the stage index that GetStageCost, GetSceneName and GoToCombat use for the next
    /// combat.
    /// </summary>
    private int nextStageNumber;

    /// <summary>
    /// Stays null until ImageDonwloaded runs, and OnOpenInfoStageWindow passes its current value on
    /// as it is.
    /// </summary>
    private Texture2D eventImage;

    //---------------------------------------------------------------------------------------------------------------------

    public void Open(SerializableLiveEvent _liveEvent)
    {
        base.Open();

        // Close removes this handler, so each Open needs a matching Close to keep the handler
        // attached only once.
        MapHud.Instance.stageInfoWindow.OnOpen += OnOpenInfoStageWindow;

        specialOfferButton.Initialize();
        // Stays hidden until ImageDonwloaded assigns the sprite.
        eventBackground.gameObject.SetActive(false);

        this.DisableHud();

        liveEvent = _liveEvent;
        eventData = GameFSM.gameData.GetLiveEventData(liveEvent.id);
        // A stored level of zero counts as not yet recorded. The current HQ level is saved once,
        // and both GetNextStageIndex and CombatMatchMode use that saved value later.
        if(eventData.playerHqLevelWhenJoined == 0)
        {
            eventData.SetHqLevelForThisEvent(GameFSM.gameData.GetHqLevel());
        }

        title.text = RebornLocalization.Get(liveEvent.GetTitleKey());
        title.ArabicFix();

        // Descargamos imagen
        ImageDownloader.Instance.GetImage(liveEvent.GetImgUrl(), ImageDonwloaded, true);
        
        // Ayuda
        
        tooltip.Initialize(liveEvent.GetChainedMatch().chainedType,liveEvent.GetTitleKey(), liveEvent.GetDescKey());

        // A joined player continues from the stage after the stored stageIndex, worked out with
        // the saved HQ level; a player who has not joined starts at stage 0.
        if (eventData.joined)
            nextStageNumber = liveEvent.GetChainedMatch().GetNextStageIndex(eventData.stageIndex, eventData.playerHqLevelWhenJoined);
        else
            nextStageNumber = 0;

        // The order of the checks matters here. The second SEASON test is only reached when a
        // carnival exists, and any type that is neither CHAINED nor SEASON falls through to the
        // plain combat frame.
        if (liveEvent.GetChainedMatch().chainedType == ChainedType.CHAINED)
            ChainedMatchMode();
        else if (liveEvent.GetChainedMatch().chainedType == ChainedType.SEASON && !liveEvent.ThereIsACanival())
            SeasonMatchModeWithOutCarnival();
        else if (liveEvent.GetChainedMatch().chainedType == ChainedType.SEASON)
            SeasonMatchMode();
        else
            CombatMatchMode();

        // Open never calls LiveMode itself. An event that has already started enters Preview, and
        // its first SetTimer call then finds the start in the past and switches to Live.
        if (GameFSM.gameData.IsEventCompleted(liveEvent.GetEventDataID()))
        {
            if (liveEvent.GetChainedMatch().chainedType == ChainedType.SEASON)
                CompletedModeSeason();
            else
                CompletedMode();
        }
        else
            PreviweMode();
    }

    //---------------------------------------------------------------------------------------------------------------------

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        this.EnabledHud();

        // Removes the subscription added in Open.
        MapHud.Instance.stageInfoWindow.OnOpen -= OnOpenInfoStageWindow;

        // Borramos los frames del mapa que hemos creado
        for (int i = 0; i < garbage.Count; ++i)
            Destroy(garbage[i]);

        // Stops the repeating countdown so SetTimer no longer updates a closed window.
        base.CancelInvoke("SetTimer");
    }

    //---------------------------------------------------------------------------------------------------------------------
    // Cuando estas fuera del periodo de la batalla o la has terminado
    // Previo a la batalla

    public void PreviweMode()
    {
        // Runs after the match-mode methods in Open, so the timer toggles here override the ones
        // set by SetSeasonMatchesTimers.
        this.windowMode = WindowMode.Preview;

        if (liveEvent.GetChainedMatch().chainedType == ChainedType.SEASON)
        {
            seasonPreviewTimer.SetActive(true);
            previewTimer.SetActive(false);
            this.textToShowTimer = seasonEventPreviewDateValue;
        }
        else
        {
            previewTimer.SetActive(true);
            seasonPreviewTimer.SetActive(false);
            this.textToShowTimer = eventPreviewDateValue;
        }

        liveTimer.SetActive(false);
        completedTimer.SetActive(false);
        seasonCompletedTimer.SetActive(false);

        eventSeasonDailyTimerComplete.SetActive(false);
        combatButton.gameObject.SetActive(false);

        // A zero delay schedules the first call straight away, with one call every second after
        // that.
        base.InvokeRepeating("SetTimer", 0f, 1f);

        if (chainedCombatFrameClone != null)
            chainedCombatFrameClone.Preview();
    }

    //---------------------------------------------------------------------------------------------------------------------
    // Durante el periodo de la batalla y antes de haberla completado

    public void LiveMode()
    {
        windowMode = WindowMode.Live;

        liveTimer.SetActive(true);
        textToShowTimer = eventLiveDateValue;

        previewTimer.SetActive(false);
        completedTimer.SetActive(false);
        seasonPreviewTimer.SetActive(false);

        seasonCompletedTimer.SetActive(false);
        eventSeasonDailyTimerComplete.SetActive(false);
        combatButton.gameObject.SetActive(true);
        // The button is given a null cost array and a zero value; the button's code decides what
        // they mean. OnAttackPaidCallback receives its paid result.
        GFFResourcesCollection[] stageCost = null;
        combatButton.Initialize(stageCost, 0f, this.OnAttackPaidCallback, "WORLD_MAP_ATTACK", null);
        // When LiveMode is reached from SetTimer, this SetTimer call and the InvokeRepeating after
        // it restart the countdown that SetTimer had just cancelled, this time measured against
        // EndDateTime.
        this.SetTimer();
        base.InvokeRepeating("SetTimer", 0f, 1f);
        
        if (chainedCombatFrameClone != null)
            chainedCombatFrameClone.Live();
    }

    //---------------------------------------------------------------------------------------------------------------------
    // La batalla ha sido completada al menos 1 vez

    public void CompletedMode()
    {
        // Open sends SEASON events to CompletedModeSeason instead, so when called from Open this
        // method only sees other types.
        if (liveEvent.GetChainedMatch().chainedType == ChainedType.SEASON)
        {
            seasonCompletedTimer.SetActive(true);
            textToShowTimer = seasonEventCompletedDateValue;
        }
        else
        {
            completedTimer.SetActive(true);
            textToShowTimer = eventCompletedDateValue;
        }

        windowMode = WindowMode.Completed;

        previewTimer.SetActive(false);
        liveTimer.SetActive(false);

        seasonPreviewTimer.SetActive(false);
        eventSeasonDailyTimerComplete.SetActive(false);

        // This runs whatever the branch above chose, so the method always ends with completedTimer
        // shown and eventCompletedDateValue as the countdown label.
        completedTimer.SetActive(true);
        textToShowTimer = eventCompletedDateValue;

        combatButton.gameObject.SetActive(false);
        
        SetTimer();
        base.InvokeRepeating("SetTimer", 0f, 1f);

        if (chainedCombatFrameClone != null)
            chainedCombatFrameClone.Complete();
    }

    /// <summary>
    /// Shows only the daily-combats-complete timer. Because windowMode is Completed, SetTimer
    /// counts down to EndDateTime and then closes the window. Unlike CompletedMode, it leaves any
    /// chained frame as it is.
    /// </summary>
    public void CompletedModeSeason()
    {
        windowMode = WindowMode.Completed;
        combatButton.gameObject.SetActive(false);

        previewTimer.SetActive(false);
        liveTimer.SetActive(false);

        completedTimer.SetActive(false);
        seasonCompletedTimer.SetActive(false);

        seasonPreviewTimer.SetActive(false);
        eventSeasonDailyTimerComplete.SetActive(true);
        textToShowTimer = seasonCompleteDailyCombatsValue;

        SetTimer();
        base.InvokeRepeating("SetTimer", 0f, 1f);
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void FinishedMode()
    {
        // SetTimer reaches this when a Live or Completed countdown ends.
        this.Close();
    }

    //---------------------------------------------------------------------------------------------------------------------
    // Creamos el frame para una batalla encadenada

    public void ChainedMatchMode()
    {
        // Creamos el frame del resumen de las batallas.
        chainedCombatFrameClone = Instantiate(chainedCombatFrame);
        // Colgamos al frame del placeholder
        chainedCombatFrameClone.transform.SetParent(framePlaceHolder.transform, false);
        // SetParent was called with worldPositionStays false, so zeroing the local position places
        // the frame exactly on the placeholder.
        chainedCombatFrameClone.transform.localPosition = new Vector3(0f, 0f, 0f);
        chainedCombatFrameClone.Initialize(liveEvent.GetChainedMatch(), liveEvent.GetEventDataID());

        // Tracked so that Close destroys the clone.
        garbage.Add(chainedCombatFrameClone.gameObject);
    }

    //---------------------------------------------------------------------------------------------------------------------
    // Creamos el frame para una batalla space, skirmish, etc..

    public void CombatMatchMode()
    {
        // Creamos el frame.
        combatFrameClone = Instantiate(combatFrame);
        // Lo colgamos
        combatFrameClone.transform.SetParent(framePlaceHolder.transform, false);
        combatFrameClone.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Receives the HQ level stored in Open, not the current one.
        combatFrameClone.Initialize(liveEvent.GetChainedMatch(), eventData.playerHqLevelWhenJoined);

        garbage.Add(combatFrameClone.gameObject);
    }

    public void SeasonMatchMode()
    {
        // This local hides the field, so the frame is built from the manager's current event
        // rather than the event passed to Open.
        SerializableLiveEvent liveEvent = LiveEventManager.Instance.currentEvent;

        // Creamos el frame.
        seasonCombatFrameClone = Instantiate(seasonCombatFrame);

        // Lo colgamos
        seasonCombatFrameClone.transform.SetParent(framePlaceHolder.transform, false);
        seasonCombatFrameClone.transform.localPosition = new Vector3(0f, 0f, 0f);
        seasonCombatFrameClone.Initialize(liveEvent.GetChainedMatch(), liveEvent, liveEvent.GetEventDataID());

        garbage.Add(seasonCombatFrameClone.gameObject);

        // Open calls PreviweMode or a completed mode after this, and those methods turn
        // previewTimer off again.
        SetSeasonMatchesTimers();
    }
    
    public void SeasonMatchModeWithOutCarnival()
    {
        SerializableLiveEvent liveEvent = LiveEventManager.Instance.currentEvent;

        // Creamos el frame.
        seasonWithoutCarnivalClone = Instantiate(seasonWithoutCarnivalCombatFrame);

        // Lo colgamos
        seasonWithoutCarnivalClone.transform.SetParent(framePlaceHolder.transform, false);
        seasonWithoutCarnivalClone.transform.localPosition = new Vector3(0f, 0f, 0f);
        seasonWithoutCarnivalClone.Initialize(liveEvent.GetChainedMatch(), liveEvent, liveEvent.GetEventDataID());

        garbage.Add(seasonWithoutCarnivalClone.gameObject);

        SetSeasonMatchesTimers();
    }

    /// <summary>
    /// Shows the generic preview timer and hides the live and completed ones.
    /// </summary>
    public void SetSeasonMatchesTimers()
    {
        previewTimer.SetActive(true);
        liveTimer.SetActive(false);
        completedTimer.SetActive(false);
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void UpdateTimer(double _time, Text _text)
    {
        // The seconds are narrowed to float, and the text format comes from
        // Task.GetSpecialFormatedTime.
        _text.text = Reborn.TaskManaging.Task<TaskTypes>.GetSpecialFormatedTime((float)_time);
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void SetTimer()
    {
        // MinValue is only a starting value; each of the three modes replaces it.
        DateTime dateStart = DateTime.MinValue;
        switch (windowMode)
        {
            case WindowMode.Preview: dateStart = liveEvent.StartDateTime; break;
            case WindowMode.Live: dateStart = liveEvent.EndDateTime; break;
            case WindowMode.Completed: dateStart = liveEvent.EndDateTime; break;
        }

        // Uses server time, so a wrong device clock does not move the countdown. For example, in
        // Preview with a start 90 s after server time, time is 90 and the label is updated. Once
        // time drops to zero or below, the invoke is cancelled and the state advances.
        TimeSpan timeStart = dateStart - TimeManager.Instance.GetServerTime();
        double time = timeStart.TotalSeconds;

        if (time > 0)
        {
            this.UpdateTimer(time, textToShowTimer);
        }
        else
        {
            // Cancelling before the transition matters, because LiveMode sets up its own repeating
            // invoke.
            base.CancelInvoke("SetTimer");

            switch (windowMode)
            {
                case WindowMode.Preview:
                    {
                        this.LiveMode();
                        break;
                    }
                case WindowMode.Live:
                    {
                        this.FinishedMode();
                        break;
                    }
                case WindowMode.Completed:
                    {
                        this.FinishedMode();
                        break;
                    }
            }
        }
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void OnAttackPaidCallback(bool _paid)
    {
        // The paid path goes straight to combat without the hard-currency flag, so GoToCombat logs
        // the normal resource spend.
        if (_paid)
        {
            this.GoToCombat(true, false);
        }
        else
        {
            // If no stage is configured there is no cost, and the window simply stays open.
            GFFResourcesCollection[] stageCost = GetStageCost();
            if (stageCost == null)
            {
                return;
            }

            // Only the first cost collection is compared with what the player owns, and the
            // difference is offered in the buy window. The purchase result is sent to
            // GoToCombatWithHardCoins.
            ResourcesCollection<ResourceTypes> resourcesToBuy = GFFResourcesManager.Instance.GetResourcesDiff(stageCost[0]);
            GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_TO_COMBAT", GoToCombatWithHardCoins, resourcesToBuy);
        }
    }
    //---------------------------------------------------------------------------------------------------------------------

    protected void GoToCombat(bool _paid, bool _hard)
    {
        // Reports the scene name from GetSceneName, which is empty when no stage is configured.
        EventTracker.Instance.UIInteraction("GoTo", GetSceneName(), "Scene");

        if (_paid)
        {
            GFFResourcesCollection[] stageCost = GetStageCost();
            // Only the first cost entry is subtracted. Its spend is logged here only when the hard
            // flag is false, because the hard-currency path logs its own spend before calling this
            // method.
            if (stageCost != null && stageCost[0] != null)
            {
                GFFResourcesManager.Instance.TrySubstract(stageCost[0], null);

                if (!_hard)
                {
                    EventTracker.Instance.RemoveResource(stageCost[0].type, stageCost[0].quantity, EventTracker.ResourcesEventsTypes.Combat, "Start");
                }
            }

            // Looked up by GetEventDataID, while Open looks it up by liveEvent.id. If no data is
            // found, the combat starts with null snapshot data.
            LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(liveEvent.GetEventDataID());
            MatchsFactory.GenerationDataForSnapshots endSnapshotProcess = null;
            if (liveEventData != null)
            {
                endSnapshotProcess = liveEventData.generationDataForSnapshots;
            }
            GameFSM.Instance.GoToSinglePlayerEventCombat(liveEvent, nextStageNumber, endSnapshotProcess);

        }

        // The window closes even when _paid is false.
        Close();
    } 
    
    //---------------------------------------------------------------------------------------------------------------------

    protected void GoToCombatWithHardCoins(bool _paid)
    {
        // A cancelled or failed purchase leaves the window open and starts no combat.
        if (!_paid)
        {
            return;
        }

        // Reads the total hard cost from the buy window's button so that it can be logged.
        int hardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;

        EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hardCost, EventTracker.ResourcesEventsTypes.Combat, "Start");

        // The hard flag set to true stops GoToCombat from also logging the regular resource
        // removal.
        GoToCombat(_paid, true);
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void ImageDonwloaded(Texture2D _image)
    {
        eventImage = _image;

        // The sprite covers the whole texture and has a centred pivot.
        Sprite sprite = Sprite.Create(_image, new Rect(0f, 0f, _image.width, _image.height), new Vector2(0.5f, 0.5f));
        eventBackground.gameObject.SetActive(true);
        eventBackground.sprite = sprite;
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void OnOpenInfoStageWindow()
    {
        // Runs whenever the stage info window opens while this window is subscribed. It passes
        // eventImage, which is null if the image download has not finished yet.
        MapHud.Instance.stageInfoWindow.SetImageBackgroundAndTitleFromEvent(eventImage, liveEvent.GetTitleKey());
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void DisableHud()
    {
        // Hides the map HUD while this window is open; Close shows it again through EnabledHud.
        MapHud.Instance.hud.gameObject.SetActive(false);
        MapHud.Instance.resources.gameObject.SetActive(false);
    }

    //---------------------------------------------------------------------------------------------------------------------

    public void EnabledHud()
    {
        MapHud.Instance.hud.gameObject.SetActive(true);
        MapHud.Instance.resources.gameObject.SetActive(true);
    }

    //---------------------------------------------------------------------------------------------------------------------

    public GFFResourcesCollection[] GetStageCost()
    {
        GFFResourcesCollection[] stageCost = null;

        // Returns null when the chained match has no configured stage at nextStageNumber.
        // Otherwise it returns that stage's costs for the NORMAL difficulty only.
        BaseMatch nextStage = liveEvent.GetChainedMatch().GetConfiguredMatch(this.nextStageNumber);
        if (nextStage != null)
        {
            stageCost = nextStage.GetCosts(MatchDifficulties.NORMAL);
        }

        return stageCost;
    }

    //---------------------------------------------------------------------------------------------------------------------

    public string GetSceneName()
    {
        string sceneName = string.Empty;

        // Uses the same stage lookup as GetStageCost.
        BaseMatch nextStage = liveEvent.GetChainedMatch().GetConfiguredMatch(this.nextStageNumber);
        if (nextStage != null)
        {
            sceneName = nextStage.scene;
        }

        return sceneName;
    }
}
