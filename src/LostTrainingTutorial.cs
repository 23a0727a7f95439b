/*
 * Runs a staged city tutorial that leads the player from the gladiator residence to the fighter
 * list, then into one fighter's view, where the training slider is highlighted and its bars are
 * animated down by one. Init picks the fighter and starts the lesson, and UpdateStages acts on
 * CurrentStage. Handlers subscribed in one stage move the tutorial on and are removed in a later
 * stage. cachedBuilding, cachedFighter and tutorialHighlight are shared across stages. The
 * highlight is torn down when the fighter window closes or when the slider coroutine finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public partial class LostTrainingTutorial : CityTutorial {
    public override void Init(global::Tutorial.TutorialSaveInfo _savedData, global::Tutorial _t) {
        base.Init(_savedData, _t);
        // Returns before any fighter lookup, so no stage starts.
        if (consumed) {
            return;
        }

        // Once the level-up tutorial is done, the first gladiator whose training loss date has passed (the
        // point he loses on this start) is the one the lesson shows; stage 5 instantiates the highlight.
        if (myManager.isTutorialDone<LevelUpTutorial>()) {
            tutorialHighlight = global::UnityEngine.Resources.Load<GameObject>("Tutorial/Tutorial_Highlight");
            cachedFighter = global::CityManager.Instance.GetAllFighters().Find(fighter => fighter.Data.HasTrainingLost()
                && fighter.Data.GetTrainingLostDate() < global::TimeManager.Instance.GetServerTime());
            // When no fighter qualifies, StartTutorial is never called and the tutorial stays
            // idle.
            if (cachedFighter != null)
                StartTutorial();
        }
    }

    protected override void UpdateStages() {
        switch (CurrentStage) {
        case 0:
            global::GFFWindow.CloseAll();
            ShowDialog();
            break;
        case 1:
            RaiseEvent(1);
            cachedBuilding = global::CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
            global::GameFSM.tutorialHelper.ShowArrow3D(cachedBuilding.gameObject, this, 2f);
            // This stays subscribed until stage 3. Deselecting the residence before then sends the
            // tutorial back to stage 1 through ResetToSafeState.
            cachedBuilding.onSelectBuilding += SelectedBuildingHandler;
            break;
        case 2:
            // While the level-up window is open and not yet closing, stage 2 only waits.
            // HandleLevelUpOnClosed re-enters stage 2 after that window closes, so the arrow never
            // sits beneath it.
            if (global::CityHud.Instance.levelUpWindow.IsOpened && !global::CityHud.Instance.levelUpWindow.IsClosing) {
                global::CityHud.Instance.levelUpWindow.OnClose += HandleLevelUpOnClosed;
                break;
            }

            RaiseEvent(2);
            global::GameFSM.tutorialHelper.exception = null;
            global::GameFSM.tutorialHelper.ShowArrowUI(global::CityHud.Instance.buildingSelectedButtons.specialButton, this);
            // This is removed again in stage 4, so only the first initialization of the fighters
            // window calls Resume.
            global::CityHud.Instance.userFightersWindow.OnInitialize += Resume;
            break;
        case 3:
            RaiseEvent(3);
            cachedBuilding.onSelectBuilding -= SelectedBuildingHandler;
            break;
        case 4:
            global::CityHud.Instance.userFightersWindow.OnInitialize -= Resume;
            global::GameFSM.tutorialHelper.ShowArrowUI(global::CityHud.Instance.userFightersWindow.FindGladiator(cachedFighter).btn, this);
            global::CityHud.Instance.FighterWindow.fighterView.OnInitialize += HandleOnInitialize;
            break;
        case 5:
            RaiseEvent(4);
            // From here on the field holds the instance rather than the loaded prefab, and that
            // instance is what both teardown paths destroy.
            tutorialHighlight = global::UnityEngine.Object.Instantiate(tutorialHighlight);
            tutorialHighlight.transform.SetParent(global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.transform, false);
            tutorialHighlight.transform.localPosition = Vector3.zero;
            tutorialHighlight.transform.localScale = Vector3.one;
            // Scales between 1 and 1.25, one second each way, with no end. The tween must be
            // killed before the object is destroyed.
            tutorialHighlight.transform.DOScale(Vector3.one * 1.25f, 1f).SetLoops(-1, LoopType.Yoyo);
            global::CityHud.Instance.FighterWindow.OnClose += HandleOnClose;
            EndTutorialModule();
            break;
        }
    }

    private void HandleOnInitialize() {
        global::CityHud.Instance.FighterWindow.fighterView.OnInitialize -= HandleOnInitialize;
        // The front bar is raised by one and the back bar is matched to it. For example, a front
        // value of 3 becomes 4 and the back bar is set to 4. The coroutine then brings the front
        // bar back to 3 after 1s and the back bar to 3 after a further 1.5s.
        global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainFrontSlider.value += 1f;
        global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainFrontSlider.gameObject.SetActive(true);
        global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainBackSlider.value = global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainFrontSlider.value;
        global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainBackSlider.gameObject.SetActive(true);
        myManager.StartCoroutine(ReduceTrainingCoroutine());
    }

    private void HandleOnClose() {
        global::CityHud.Instance.FighterWindow.OnClose -= HandleOnClose;
        tutorialHighlight.transform.DOKill();
        global::UnityEngine.Object.Destroy(tutorialHighlight);
        EndTutorialModule();
        // Stops the reduce coroutine when the window closes early, so it cannot touch the
        // highlight after it is destroyed. This also stops every other coroutine running on
        // myManager.
        myManager.StopAllCoroutines();
    }

    private global::System.Collections.IEnumerator ReduceTrainingCoroutine() {
        yield return new WaitForSeconds(1f);

        // A bar at 1 or below is hidden rather than lowered, so it never shows 0.
        if (global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainFrontSlider.value > 1f) {
            global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainFrontSlider.value -= 1f;
        } else {
            global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainFrontSlider.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(1.5f);

        if (global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainBackSlider.value > 1f) {
            global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainBackSlider.value -= 1f;
        } else {
            global::CityHud.Instance.FighterWindow.fighterView.fighterView.trainingSlider.trainBackSlider.gameObject.SetActive(false);
        }

        // Unsubscribing first means a later window close cannot destroy the highlight a second
        // time.
        global::CityHud.Instance.FighterWindow.OnClose -= HandleOnClose;
        tutorialHighlight.transform.DOKill();
        global::UnityEngine.Object.Destroy(tutorialHighlight);
        EndTutorialModule();
    }

    protected void SelectedBuildingHandler(Building _building, bool _isSelected) {
        // Runs on GameFSM.Instance rather than myManager, so StopAllCoroutines in HandleOnClose
        // does not cancel it.
        global::GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler(_building, _isSelected));
    }

    protected global::System.Collections.IEnumerator DelayedSelectedBuildingHandler(Building _building, bool _isSelected) {
        yield return new WaitForEndOfFrame();

        // Selection changes on any other building are ignored.
        if (_building == cachedBuilding) {
            if (_isSelected) {
                global::GameFSM.tutorialHelper.EndArrowAndResume();
            } else {
                ResetToSafeState();
            }
        }
    }

    private void ResetToSafeState() {
        // Re-running stage 1 subscribes this handler again, so it is removed here first to avoid a
        // double subscription.
        cachedBuilding.onSelectBuilding -= SelectedBuildingHandler;
        CurrentStage = 1;
        UpdateStages();
    }

    private void HandleLevelUpOnClosed() {
        global::CityHud.Instance.levelUpWindow.OnClose -= HandleLevelUpOnClosed;
        GoToStage(2);
    }
}
