/// <summary>
/// Starts a one-dialog tutorial only when the league event's stored data is outdated for the
/// current user and the tutorial is not consumed.
/// </summary>
public class MultiplayerCity5Tutorial : CityTutorial
{
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);
        // Stays false when no event record exists, so the tutorial does not start without data.
        bool outdated = false;
        var evt = MultiplayerEvent.LoadEvent<LeagueEvent>(typeof(LeagueEvent).Name);
        var multiplayerEventData = GameFSM.gameData.SearchMultiplayerEvent(evt.name);
        if (multiplayerEventData != null)
            outdated = multiplayerEventData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), evt);
        if (consumed || !outdated)
            return;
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
    }
}
