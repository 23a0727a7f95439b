/*
 * After a multiplayer match in which the local player took part, shows one dialog for a win or
 * another for a loss, then ends. Init reads the last match result, stores whether the player won
 * and starts the tutorial, and stage 0 uses that flag.
 */
using UnityEngine;

public class MultiplayerCity3Tutorial : CityTutorial
{

    /// <summary>
    /// Set in Init before StartTutorial; picks dialog 0 for a win and dialog 1 for a loss.
    /// </summary>
    private bool win;
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);
        MatchResult mr = MatchsFactory.Instance.LastMatchResult;
        bool isMultiplayer = false, participant = false;
        if (mr != null)
        {
            isMultiplayer = mr.matchSnapshot.type == MatchTypes.MULTIPLAYER;
            // Checks that the snapshot's player info is the local user.
            participant = mr.matchSnapshot.playerInfo.ItsMe(GameFSM.userSaveGame.GetUserInfo());
        }
        // Returns without starting when the tutorial is consumed, there is no result, the match
        // was not multiplayer or the player was not its participant.
        if (consumed ||
            mr == null ||
            !isMultiplayer ||
            !participant)
            return;
        win = mr.IAmTheWinner();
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
                RaiseEvent(0);
                if (win)
                    ShowDialog(0);
                else
                    ShowDialog(1);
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
