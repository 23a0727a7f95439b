/*
 * Unlocks the multiplayer feature once the user's level reaches cityLvlForTutorial, or when the
 * save forces it. Init hides the multiplayer button while the online manager is not ready or the
 * level is too low. In the too-low case it listens for level-up and scene-exit events, and
 * StartTutorial removes those listeners and shows the button again. Stage 0 checks whether league
 * event data already exists and can skip the video or end the tutorial at once. Stages 1, 3 and 4
 * send the player back to the city scene whenever the online manager is not ready.
 */
using UnityEngine;
using UnityEngine.Video;

public class MultiplayerCity1Tutorial : CityTutorial {
    public int cityLvlForTutorial;
    public VideoPlayer videoPlayer;
    private readonly string VIDEO_NAME = "multiplayer_tuto.mp4";
    private bool isOutDated;
    private VideoPlayer videoPlayerInstance;

    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t) {
        base.Init(_savedData, _t);
        // Both a consumed tutorial and an offline manager stop setup here, but only the offline
        // case that is not yet consumed hides the button.
        if (this.consumed || !GFFOnlineManager.Instance.IsReady()) {
            if (!this.consumed && !GFFOnlineManager.Instance.IsReady())
                CityHud.Instance.multiplayerButton.gameObject.SetActive(false);
            return;
        }
        bool started = false;
        int level = GameFSM.userSaveGame.user.GetLevel(false);
        // This is effectively level greater than or equal to the threshold; with
        // cityLvlForTutorial 5, levels 5 and 7 start the tutorial and level 4 does not.
        if (level > cityLvlForTutorial || level == cityLvlForTutorial || GameFSM.userSaveGame.forceMultiplayerTutorial) {
            started = true;
            this.StartTutorial(false);
        } else if (CityHud.Instance != null) {
            CityHud.Instance.multiplayerButton.gameObject.SetActive(false);
        }
        if (started)
            return;
        // The listeners are registered only when the tutorial did not start, so a later level-up
        // can start it.
        GameFSM.SceneExit += new System.Action(this.GameFSM_SceneExit);
        if (CityHud.Instance != null)
            CityHud.Instance.levelUpWindow.OnLevelUpFinish += new CityLevelUpWindow.LevelUpFinish(this.CityLevelUpChecker);
    }

    public override void StartTutorial(bool _skipQueue = false) {
        base.StartTutorial(_skipQueue);
        GameFSM.SceneExit -= new System.Action(this.GameFSM_SceneExit);
        // Removing a handler that was never added leaves the event unchanged, so this also works
        // when Init started the tutorial directly.
        CityHud.Instance.levelUpWindow.OnLevelUpFinish -= new CityLevelUpWindow.LevelUpFinish(this.CityLevelUpChecker);
        CityHud.Instance.multiplayerButton.gameObject.SetActive(true);
    }

    protected override void UpdateStages() {
        switch (this.CurrentStage) {
            case 0:
                GFFWindow.CloseAll(null);
                LeagueEvent eventInfo = MultiplayerEvent.LoadEvent<LeagueEvent>("LeagueEvent");
                MultiplayerEventData multiplayerEvent = GameFSM.gameData.SearchMultiplayerEvent(eventInfo.GetName());
                // When data exists, an outdated event skips the video and goes to the dialog of
                // stage 2. Otherwise the tutorial goes to stage 5, which ends it.
                if (multiplayerEvent != null) {
                    this.isOutDated = multiplayerEvent.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), eventInfo);
                    if (this.isOutDated)
                        this.GoToStage(2);
                    else
                        this.GoToStage(5);
                    break;
                } else {
                    this.ShowDialog(0, true);
                    break;
                }
            case 1:
                this.RaiseEvent(1);
                if (GFFOnlineManager.Instance.IsReady()) {
                    EventTracker.Instance.UIInteraction("VideoStart", "IntroductionVideo", "Multiplayer");
                    string path = System.IO.Path.Combine(Application.streamingAssetsPath, this.VIDEO_NAME);
                    // Called just before the full-screen movie plays, with a 60 second window.
                    GameFSM.Instance.SkipInitializationWhenReturningFromBackground(60f);
                    Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Hidden);
                    // Stage 2 is entered straight after the movie call returns, and it logs the
                    // VideoFinish interaction.
                    this.GoToStage(2);
                    break;
                } else {
                    GameFSM.Instance.GoToCityScene(null, null);
                    break;
                }
            case 2:
                this.RaiseEvent(2);
                EventTracker.Instance.UIInteraction("VideoFinish", "IntroductionVideo", "Multiplayer");
                this.ShowDialog(1, true);
                break;
            case 3:
                this.RaiseEvent(3);
                if (GFFOnlineManager.Instance.IsReady()) {
                    CityHud.Instance.multiplayerButton.gameObject.SetActive(true);
                    EventTracker.Instance.FeatureUnlocked("MultiplayerUnlocked", "Multiplayer");
                    GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.multiplayerButton, this, 0f);
                    break;
                } else {
                    GameFSM.Instance.GoToCityScene(null, null);
                    break;
                }
            case 4:
                this.RaiseEvent(4);
                if (GFFOnlineManager.Instance.IsReady()) {
                    MultiplayerEventsWindow multiplayerEventsWindow = CityHud.Instance.multiplayerEventsWindow;
                    // If the events window is not open, the tutorial goes back to stage 3 so the
                    // arrow points at the multiplayer button again.
                    if (multiplayerEventsWindow.IsOpened) {
                        GameObject eventObjectforTutorial = multiplayerEventsWindow.GetFirstEventObjectforTutorial();
                        RebornButton configureButton = eventObjectforTutorial.GetComponent<MultiplayerEventInfo>().configureButton;
                        GameFSM.tutorialHelper.ShowArrowUI(configureButton, this, 45f);
                        MultiplayerEventInfoWithDifficulty eventInfoWithDifficulty = configureButton.GetComponentInParent<MultiplayerEventInfoWithDifficulty>();
                        // ClaimSilent runs only when the configure button sits under a
                        // MultiplayerEventInfoWithDifficulty.
                        if (eventInfoWithDifficulty != null)
                            eventInfoWithDifficulty.ClaimSilent();
                    } else {
                        this.GoToStage(3);
                    }
                    break;
                } else {
                    GameFSM.Instance.GoToCityScene(null, null);
                    break;
                }
            case 5:
                this.RaiseEvent(5);
                this.EndTutorialModule(false, true);
                break;
        }
    }

    /// <summary>
    /// On scene exit, the listeners added by Init are removed; the level-up listener is removed
    /// only while a CityHud still exists.
    /// </summary>
    private void GameFSM_SceneExit() {
        GameFSM.SceneExit -= new System.Action(this.GameFSM_SceneExit);
        if (CityHud.Instance == null)
            return;
        CityHud.Instance.levelUpWindow.OnLevelUpFinish -= new CityLevelUpWindow.LevelUpFinish(this.CityLevelUpChecker);
    }

    private void CityLevelUpChecker() {
        int level = GameFSM.userSaveGame.user.GetLevel(false);
        // Only a level equal to cityLvlForTutorial starts the tutorial; with a threshold of 5, a
        // level-up that lands on 6 leaves it waiting.
        if (level != this.cityLvlForTutorial)
            return;
        this.StartTutorial(false);
    }
}
