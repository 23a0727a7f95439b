/*
 * Switches a combat scene between its own camera and an AR view. On session start it hides the
 * combat camera, swaps the HUD and object sets, overrides the shadow settings and subscribes to
 * combat events. On stop it undoes each of these, using the shadow values saved in Initialize.
 * Initialize must therefore run before any session callback, because the callbacks use the HUD, AR
 * UI and resolution changer it caches. While the AR view runs, pinch gestures drive the AR scale
 * factor until StartCombat freezes input. A tutorial coroutine waits for a successful touch hit
 * and then for a real pinch.
 */
using System.Collections;
using ElmeNex;
using UnityEngine;

public partial class ARCombatCustomSceneOperations : ARCustomSceneOperations
{
    /// <summary>
    /// All three flags reset at each session start. combatStarted is set only by StartCombat, and
    /// once set it makes the running update return early.
    /// </summary>
    private bool scaleTutorialCompleted, positionTutorialCompleted, combatStarted;

    public Camera combatCamera;
    public CameraScaleAndRotateModel scaleAndRotateHelper;
    public GameObject[] objectsToDisableWhenAr = new GameObject[0];
    public GameObject[] objectsToEnableWhenAr = new GameObject[0];

    private CombatArUi combatArUi;
    private NewCombatHud combatHud;
    private ScreenResolutionChanger screenResolutionChanger;
    private float originalShadowDistance;
    private float originalShadowClipDistance;

    public override void Initialize(ArFsm _arFsm)
    {
        base.Initialize(_arFsm);
        // The as-cast gives null when arUI is not a CombatArUi, and the later combatArUi calls
        // would then throw.
        combatArUi = _arFsm.arUI as CombatArUi;

        combatHud = FindObjectOfType<NewCombatHud>();

        screenResolutionChanger = combatCamera.GetComponentInChildren<ScreenResolutionChanger>();

        // These are read once, so CustomArSessionStopped can put them back after the AR overrides
        // in CustomArSessionStart.
        originalShadowDistance = QualitySettings.shadowDistance;
        originalShadowClipDistance = QualitySettings.shadowNearPlaneOffset;
    }

    public override void CustomArSessionStart()
    {
        combatCamera.gameObject.SetActive(false);

        positionTutorialCompleted = false;
        scaleTutorialCompleted = false;
        combatStarted = false;

        ArFsm.arController.ToggleContentCamera(false);

        combatHud.ToggleARMode(true);
        ToggleARObjects(true);

        scaleAndRotateHelper.ToggleRotation(false);

        QualitySettings.shadowDistance = 9999;
        QualitySettings.shadowNearPlaneOffset = 0.1f;

        // Unity's Camera.main looks for the MainCamera tag, so this makes it the AR content
        // camera. Setting the tag back to Untagged on stop undoes this.
        ArFsm.arController.contentCamera.tag = "MainCamera";
        FighterFloatingWidget.SetNew3DCamera(ArFsm.arController.contentCamera);

        // Handlers are added here and removed on stop, so repeated sessions do not stack duplicate
        // subscriptions.
        CombatManager.Instance.OnShowingResults += CombatManager_Instance_OnShowingResults;
        CombatManager.OnCombatStarted += CombatManager_OnCombatStarted;


        // Names stay hidden until CustomArRunningStateEnter shows them.
        combatHud.ToggleNames(false, true, true);
    }

    public override void CustomArSessionStopped()
    {
        scaleAndRotateHelper.Reset();

        combatCamera.gameObject.SetActive(true);

        // The combat camera was inactive during AR, so the resolution changer is set up against it
        // again.
        screenResolutionChanger.Initialize(combatCamera, QualitySettingsConfigurator.Instance.resolutionMultiplier);

        combatHud.ToggleARMode(false);
        ToggleARObjects(false);

        QualitySettings.shadowDistance = originalShadowDistance;
        QualitySettings.shadowNearPlaneOffset = originalShadowClipDistance;
        ArFsm.arController.contentCamera.tag = "Untagged";
        FighterFloatingWidget.SetNew3DCamera(combatCamera);

        CombatManager.Instance.OnShowingResults -= CombatManager_Instance_OnShowingResults;
        CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;
    }

    public override void CustomArRunningStateEnter()
    {
        ArFsm.arController.ToggleContentCamera(true);

        // Showing the names.
        combatHud.ToggleNames(true, true, true);

        UpdateScaleFactor();

        // The tutorial runs while this counter is below 3. Nothing in this class increments it.
        if (GameFSM.gameData.combatArTutorialDone < 3)
        {
            StartCoroutine(StartTutorial());
        }
    }

    public override void CustomArRunningUpdate()
    {
        if (combatStarted)
        {
            return;
        }

        // AR touch is off while a rotate or pinch gesture is active, so the two inputs never act
        // at once.
        if (scaleAndRotateHelper.IsRotating || scaleAndRotateHelper.IsPinching)
        {
            ArFsm.arController.ToggleTouch(false);
        }
        else
        {
            ArFsm.arController.ToggleTouch(true);
        }

        // if there was pinching we update the modified scale
        if (scaleAndRotateHelper.IsPinching)
        {
            UpdateScaleFactor();
        }
    }

    public override void CustomArRunningStateExit()
    {
        combatArUi.RunningStateExit();
    }

    private void UpdateScaleFactor()
    {
        // The mapping is inverted. A ScaleFactor of 1 gives 10, 0 gives 80, and 0.5 gives 45.
        var scale = Mathf.Lerp(10, 80, 1f - scaleAndRotateHelper.ScaleFactor);
        ArFsm.arController.ModifyScaleFactor(scale);
    }

    private void CombatManager_Instance_OnShowingResults(MatchResult _matchResult, float _animationTime)
    {
        // Stopping the AR session waits for the result animation's duration.
        StartCoroutine(DelayedStopARSession( _animationTime));
    }

    private IEnumerator DelayedStopARSession(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        ArFsm.arController.StopARSession();
    }

    private void CombatManager_OnCombatStarted(CombatManager _combatManager)
    {
        ArFsm.arController.StopDetectingPlanesAndPoints();
        ArFsm.arController.ToggleShowPlanes(false);

        combatHud.ToggleSpeedButton(false);
        combatHud.ToggleCombatPanel(false, false);
        combatHud.ToggleAutoButton(false);
    }

    private IEnumerator StartTutorial()
    {
        combatArUi.ShowPositionTutorial();
        // The handler unsubscribes itself on the first successful hit and sets the flag this loop
        // polls.
        ARController.OnTouchHit += TutorialOnTouchHit;

        while (!positionTutorialCompleted)
        {
            yield return new WaitForEndOfFrame();
        }

        combatArUi.arPositionTutorialParent.gameObject.SetActive(false);

        yield return new WaitForSeconds(.3f);

        combatArUi.ShowScaleTutorial();

        while (!scaleTutorialCompleted)
        {
            yield return new WaitForEndOfFrame();

            if (scaleAndRotateHelper.IsPinching)
            {
                // A pinch counts only if the scale has moved more than 0.05 from its initial
                // value. For example, 0.5 to 0.56 completes the step, but 0.5 to 0.53 does not.
                if (Mathf.Abs(scaleAndRotateHelper.scaleFactorOnInit - scaleAndRotateHelper.ScaleFactor) > .05f)
                {
                    scaleTutorialCompleted = true;
                }
            }
        }

        combatArUi.RunningState();
    }

    private void TutorialOnTouchHit(bool _success, Transform arg2)
    {
        if (_success)
        {
            ARController.OnTouchHit -= TutorialOnTouchHit;
            positionTutorialCompleted = true;
        }
    }

    private void ToggleARObjects(bool _toggle)
    {
        for (int i = 0; i < objectsToDisableWhenAr.Length; i++)
        {
            // Each object in the first array is set to the opposite of the second array's state,
            // so passing false restores the non-AR layout.
            objectsToDisableWhenAr[i].SetActive(!_toggle);
        }

        for (int i = 0; i < objectsToEnableWhenAr.Length; i++)
        {
            objectsToEnableWhenAr[i].SetActive(_toggle);
        }
    }

    public void StartCombat()
    {
        // Setting this flag stops CustomArRunningUpdate from turning touch back on after the lines
        // below disable it.
        combatStarted = true;

        ArFsm.arController.ToggleTouch(false);
        scaleAndRotateHelper.ToggleRotation(false);
        scaleAndRotateHelper.ToggleScale(false);
    }
}
