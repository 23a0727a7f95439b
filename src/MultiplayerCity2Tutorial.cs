/*
 * Decides when the game loads whether to guide the player into a first multiplayer combat, then
 * walks them through two dialogs, opening the multiplayer events window and pressing an event's
 * combat button. Init loads the league event's normal-difficulty costs and its stored event data,
 * and starts only when the tutorial is not consumed, that data exists and is not outdated, the
 * internet is available and the level gate passes. Stage 2 subscribes to the window's OnOpen,
 * whose handler runs a coroutine that advances to stage 3 one frame later. Stage 3 uses the loaded
 * costs to grant the entry gold.
 */
using System.Collections;
using UnityEngine;

public class MultiplayerCity2Tutorial : CityTutorial
{
    /// <summary>
    /// Supplies the player level from which this tutorial may start.
    /// </summary>
    public MultiplayerCity1Tutorial multiplayerCity1Tutorial;

    /// <summary>
    /// Only the first entry's quantity is used, as the gold granted in stage 3.
    /// </summary>
    private GFFResourcesCollection[] costOfCombat;
    private MultiplayerEventData multiplayerEventData;

    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);
        LeagueEvent evt = MultiplayerEvent.LoadEvent<LeagueEvent>(typeof(LeagueEvent).Name);
        if (evt != null)
        {
            costOfCombat = evt.GetCosts(MatchDifficulties.NORMAL);
            multiplayerEventData = GameFSM.gameData.SearchMultiplayerEvent(evt.GetName());
        }
        // The costs and event data are loaded before this check, so they are set even when the
        // tutorial is already consumed.
        if (consumed)
            return;
        // A missing event record makes this false, so it stops the tutorial just as an outdated
        // record does.
        bool notOutdated = multiplayerEventData != null &&
            !multiplayerEventData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), evt, TimeManager.Instance.GetServerTime());
        // forceMultiplayerTutorial bypasses only the level check: with a threshold of 5, a level 4
        // player returns here unless it is set.
        if (!notOutdated ||
            !GFFOnlineManager.Instance.InternetAvailable ||
            (GameFSM.userSaveGame.GetUserInfo().GetLevel() < multiplayerCity1Tutorial.cityLvlForTutorial && !GameFSM.userSaveGame.forceMultiplayerTutorial))
            return;

        MatchResult mr = MatchsFactory.Instance.LastMatchResult;
        // Returning from a multiplayer match makes the tutorial skip instead of start.
        if (mr != null && mr.matchSnapshot.type == MatchTypes.MULTIPLAYER)
            Skip();
        else
            StartTutorial();
    }

    public override void StartTutorial(bool _skipQueue = false)
    {
        base.StartTutorial(_skipQueue);
        GameFSM.SceneExit -= GameFSM_SceneExit;
    }

    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:
                GFFWindow.CloseAll();
                ShowDialog(0);
                break;
            case 1:
                RaiseEvent(1);
                ShowDialog(1);
                break;
            case 2:
                RaiseEvent(2);
                // Offline, the city scene is loaded instead, and no OnOpen handler is attached to
                // advance the stage.
                if (!GFFOnlineManager.Instance.InternetAvailable)
                    GameFSM.Instance.GoToCityScene();
                else
                {
                    // The handler removes this subscription itself, so later window openings do
                    // not advance the stage again.
                    CityHud.Instance.multiplayerEventsWindow.OnOpen += OnOpenMultiplayerWindow;
                    GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.multiplayerButton);
                }
                break;
            case 3:
                RaiseEvent(3);
                if (GFFOnlineManager.Instance.InternetAvailable)
                {
                    HealAllFigthers();
                    // The gold amount is the first cost entry's quantity at normal difficulty.
                    AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, costOfCombat[0].quantity));
                    var button = CityHud.Instance.multiplayerEventsWindow.GetFirstEventObjectforTutorial().GetComponent<MultiplayerEventInfo>().enterCombatButton.buyButton;
                    // Refreshes the button after the gold grant so its state reflects the new
                    // balance.
                    var grmButton = button.GetComponentInParent<GFFMultiResourceButton>();
                    if (grmButton != null)
                        grmButton.Refresh();
                    // If the button is still disabled after the refresh, the event is claimed
                    // silently where the difficulty-aware info exists, and the button is forced on
                    // so the arrow's target can be pressed.
                    if (!button.interactable)
                    {
                        var eventInfo = button.GetComponentInParent<MultiplayerEventInfoWithDifficulty>();
                        if (eventInfo != null)
                            eventInfo.ClaimSilent();
                        button.interactable = true;
                    }

                    GameFSM.tutorialHelper.ShowArrowUI(button, this);
                }
                else
                    GameFSM.Instance.GoToCityScene();
                break;
            case 4:
                RaiseEvent(4);
                EndTutorialModule(false, true);
                break;
        }
    }

    /// <summary>
    /// Instantly heals every fighter the city manager returns, before the tutorial combat.
    /// </summary>
    public void HealAllFigthers()
    {
        foreach (CityFighter citiFighter in CityManager.Instance.GetAllFighters())
        {
            citiFighter.InstantHeal();
        }
    }

    public void OnOpenMultiplayerWindow()
    {
        // The coroutine is started on GameFSM.Instance.
        GameFSM.Instance.StartCoroutine(WaitForTheEndArrowAndResume());
    }

    public IEnumerator WaitForTheEndArrowAndResume()
    {
        // Unsubscribes first, so this runs once per subscription.
        CityHud.Instance.multiplayerEventsWindow.OnOpen -= OnOpenMultiplayerWindow;
        // Waits until the end of the frame so the opening window is in place before stage 3 looks
        // up its first event object.
        yield return new WaitForEndOfFrame();

        GoToStage(3);
    }
    void GameFSM_SceneExit()
    {
        // Unsubscribes itself from SceneExit.
        GameFSM.SceneExit -= GameFSM_SceneExit;
    }
}
