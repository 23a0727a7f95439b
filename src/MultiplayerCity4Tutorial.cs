/// <summary>
/// Unless the tutorial is consumed, Init subscribes to scene exit and to the end of the multiplayer
/// results request. Once that request ends, the tutorial starts if new match results exist or the
/// results window is open. Starting or leaving the scene removes both handlers, so the start
/// happens at most once while subscribed. The tutorial then shows one dialog and ends.
/// </summary>
public class MultiplayerCity4Tutorial : CityTutorial
{
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);
        if (consumed)
            return;
        GameFSM.SceneExit += GameFSM_SceneExit;
        MultiplayerEventsController.OnNewMultiplayerResultsRequestEnds += OnMultiplayerDefenseComplete;
    }

    public override void StartTutorial(bool _skipQueue = false)
    {
        base.StartTutorial(_skipQueue);
        GameFSM.SceneExit -= GameFSM_SceneExit;
        MultiplayerEventsController.OnNewMultiplayerResultsRequestEnds -= OnMultiplayerDefenseComplete;
    }

    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:
                RaiseEvent(0);
                ShowDialog(0);
                break;
            case 1:
                RaiseEvent(1);
                EndTutorialModule(false, true);
                break;
        }
    }
    void GameFSM_SceneExit()
    {
        GameFSM.SceneExit -= GameFSM_SceneExit;
        MultiplayerEventsController.OnNewMultiplayerResultsRequestEnds -= OnMultiplayerDefenseComplete;
    }

    /// <summary>
    /// A request that ends with no new results and a closed window leaves both subscriptions in
    /// place for a later request.
    /// </summary>
    void OnMultiplayerDefenseComplete()
    {
        if (MultiplayerEventsController.Instance.ThereAreNewMatchResults() ||
            CityHud.Instance.multiplayerResultsWindow.IsOpened)
            StartTutorial();
    }
}
