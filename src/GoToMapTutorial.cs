/*
 * Points the player at the city's map button once at least one fighter exists, unless either of
 * two other tutorials is already done. When no fighter exists yet, Init waits for the
 * customization window to close, and a scene exit removes that wait.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GoToMapTutorial : CityTutorial
{
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        if (!consumed)
        {
            // If either listed tutorial is complete, this one is skipped without being shown.
            if(myManager.isTutorialDone<SelectCombatGladiatorTutorial>() ){
                Skip();
            }
            else if(myManager.isTutorialDone<MissionOneTutorial>()){
                Skip();
            }
            else if (GameFSM.gameData.fighters.Count <= 0)
            {
                // With no fighters, starting is put off, and each of these listeners unsubscribes
                // itself when it fires.
                GameFSM.SceneExit += OnSceneExit;
                CityHud.Instance.customizationWindow.OnClose += OnCloseCustomizationWindow;
            }
            else
            {
                StartTutorial(false);
            }
        }
    }

    protected override void UpdateStages()
    {
        if (consumed) return;

        switch (CurrentStage)
        {
            case 1:
                {
                    CityHud.Instance.mapButton.gameObject.SetActive(true);
                    GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.mapButton, this);
                    CityHud.Instance.mapButton.OnClickEvent += OnMapButtonClicked;
                }; break;
            case 0:
                {
                    CityManager.Instance.UnselectBuilding();

                    // Achievement progress of 100 is reported only for an authenticated local
                    // user, and the callback ignores the result.
                    if(UnityEngine.Social.localUser.authenticated){
                        UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID", 100, (bool success) => { });
                    }

                    GameFSM.tutorialHelper.exception = null;
                    GFFWindow.CloseAll();
                    ShowDialog(-1, true);
                }; break;
            default: break;
        }

    }

    private void OnCloseCustomizationWindow()
    {
        CityHud.Instance.customizationWindow.OnClose -= OnCloseCustomizationWindow;
        // If the window closes with no fighter created, the listener is still removed and nothing
        // starts, so this Init call no longer waits.
        if (GameFSM.gameData.fighters.Count > 0)
        {
            StartTutorial(false);
        }
    }

    private void OnSceneExit()
    {
        GameFSM.SceneExit -= OnSceneExit;

        // CityHud may already be gone during scene exit, so it is checked for null before its
        // window is touched.
        if (CityHud.Instance != null)
        {
            CityHud.Instance.customizationWindow.OnClose -= OnCloseCustomizationWindow;
        }
    }

    private void OnMapButtonClicked(GameObject _source)
    {
        CityHud.Instance.mapButton.OnClickEvent -= OnMapButtonClicked;
    }
}
