/*
 * Runs a scripted first-combat intro: three camera cuts with dialogs, a chain of tutorial stages
 * and scripted enemy moves, then a win shot and logo before the match is exited. InitializeIntro
 * adds the player fighter asynchronously, and its callback sets up enemies, camera and depth of
 * field before starting Cut1. Update advances the cuts: once a cut's camera clip reaches its idle
 * state and the screen is tapped, it invokes the next cut method by name. After Cut3 the camera is
 * tweened back and IntroEnds starts a chain in which each tutorial completion or kill event
 * triggers the next step, until the last enemy dies and a tap on the finished logo exits the
 * match. currentStep, currentCutEnded and dialogInstance are shared between these steps and must
 * change in this order.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using FxProNS;
using DG.Tweening;
using Settworks.Hexagons;

public partial class FirstCombatIntroWithOrderSystem : MatchIntro
{
    /// <summary>
    /// Delay in seconds between the last enemy's death and the call to EnableEndsLogo.
    /// </summary>
    public float timeToLaunchLogo;
    private bool lastStadingEnemyDead;

    /// <summary>
    /// Update builds the next cut's name from this order: Cut1 (0) + 2 gives "Cut2" and Cut2 (1) +
    /// 2 gives "Cut3".
    /// </summary>
    public enum Step { Cut1, Cut2, Cut3, RotatingAroundFighter }

    public AnimationCameraListener animationCameraListner;
    public Transform cameraAnchor;
    public Animator cameraAnimator;
    public Transform cameraInitialPosition;
    public Transform cameraTransform;
    public GameObject confetti;
    /// <summary>
    /// Set true by EndCurrentStep when the camera Animator enters a cut's idle state; Update then
    /// waits for a tap to start the next cut.
    /// </summary>
    public bool currentCutEnded;
    public Step currentStep;
    /// <summary>
    /// Unscaled time at which Cut3 began; Update measures the shadow stage thresholds from it.
    /// </summary>
    public float cut3Started;
    public Dialog dialog;
    public CombatDialogContainer dialogInstance;
    public Animator dofAnimator;
    public GameObject dofHelperAnchor;
    public Transform finalCameraPosition1;
    public Transform finalCameraPosition2;
    public FxPro fxPro;
    public AbstractFighter hulk;
    public Vector3 initialEnemy1Offset;
    /// <summary>
    /// Field of view used during the cuts; originalFov keeps the camera's own value so that Cut3
    /// can tween back to it.
    /// </summary>
    public float initialFov;
    public IntroEndsLogo introEndsLogo;
    public AbstractFighter lastStandingEnemy;
    public AbstractFighter mindundi;
    public Transform mindundiFinalPosition;
    public NewCombatHud newCombatHud;
    public float originalFov;
    public AbstractFighter paladina;
    public AbstractFighter playerFighter;
    public CombatLevelPreset.FighterPosition playerFighterPosition;
    public AudioClip showLogo;
    public AbstractFighter spear;
    /// <summary>
    /// Progress through the Cut3 shadow stages: 0 moves to 1 after 9 s, 1 moves to 2 after 12 s,
    /// and 2 leaves the shadows unchanged.
    /// </summary>
    public int subStepIndex;
    /// <summary>
    /// Index 0 is the Cut1 dialog and index 1 the Cut2 dialog, so at least two keys are needed.
    /// </summary>
    public string[] textKeys;
    public Text touchToContinue;
    public Tutorial tutorial;
    public AudioClip winCombatIntro;

    #region Unity Callbacks

    /// <summary>
    /// Finds the scene Tutorial used by the later stages and hides the confetti until the last
    /// enemy is killed.
    /// </summary>
    private void Start()
    {
        tutorial = FindObjectOfType<Tutorial>();
        confetti.gameObject.SetActive(false);        
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Everything that needs the spawned player fighter runs in the AddPlayerFighterManually
    /// callback. Only HUD lookup, effects, UI instances and shadow settings happen before it.
    /// </summary>
    public override void InitializeIntro()
    {
        base.InitializeIntro();
        FighterData playerFighterData = FighterManager.Instance.GenerateAIFighterData(playerFighterPosition.type, 0, 1, false, 1.0f, playerFighterPosition.fighterPreset, false);
        newCombatHud = FindObjectOfType<NewCombatHud>();

        // The depth-of-field effect is only added when quality settings allow it; otherwise fxPro
        // stays null, and Cut1 checks for that. It focuses on the dofAnimator transform and stays
        // disabled until Cut1.
        if (QualitySettingsConfigurator.Instance.UseDOF)
        {
            fxPro = Camera.main.gameObject.AddComponent<FxPro>();
            fxPro.DOFEnabled = true;
            fxPro.BloomEnabled = false;
            fxPro.ColorEffectsEnabled = false;
            fxPro.LensCurvatureEnabled = false;
            fxPro.DOFParams.AutoFocus = false;
            fxPro.DOFParams.FocalLengthMultiplier = 0.538f;
            fxPro.DOFParams.DepthCompression = 3.62f;
            fxPro.DOFParams.DOFBlurSize = 1.099f;
            fxPro.DOFParams.Target = dofAnimator.transform;
            fxPro.Quality = EffectsQuality.Medium;
            fxPro.LensDirtIntensity = 0.481f;
            fxPro.ChromaticAberration = false;
            fxPro.LensCurvatureEnabled = false;
            fxPro.FilmGrainIntensity = 0.116f;
            fxPro.FilmGrainTiling = 5.41f;
            fxPro.VignettingIntensity = 0.6f;
            fxPro.BlurCOCTexture = false;
            fxPro.enabled = false;
            Camera.main.GetComponent<Antialiasing>().enabled = false;
        }
        
        // Replaces the prefab reference with a scene instance under the HUD; passing false keeps
        // the instance's own UI layout values instead of its world position.
        touchToContinue = Instantiate(touchToContinue);
        touchToContinue.transform.SetParent(newCombatHud.transform, false);
        touchToContinue.gameObject.SetActive(false);
        // From() makes the tween start at alpha 0 and fade up to the current alpha. The infinite
        // yoyo loop then pulses the prompt every 1.5 s in each direction.
        DOTween.ToAlpha(() => touchToContinue.color, x => touchToContinue.color = x, 0f, 1.5f).SetLoops(-1, LoopType.Yoyo).From();        
        introEndsLogo = Instantiate(introEndsLogo);
        introEndsLogo.transform.SetParent(newCombatHud.transform, false);

        // Short, stable shadows for the close-up cuts; Cut3 widens them to 18 and then 45, and
        // GoToCity sets 70.
        QualitySettings.shadowDistance = 9;
        QualitySettings.shadowProjection = ShadowProjection.StableFit;        
        CombatManager.Instance.TurnsManager.automaticRecoverFromError = false;
        
        // The callback receives the created fighter and finishes the setup in order: camera and
        // DOF anchors, enemies, life values, listeners, field of view, then Initialized, HUD and
        // Cut1.
        CombatManager.Instance.AddPlayerFighterManually(playerFighterData, playerFighterPosition.position, playerFighterPosition.orientation, true, (AbstractFighter obj) =>
        {
            playerFighter = obj;

            cameraAnimator = Camera.main.gameObject.GetComponent<Animator>();

            cameraAnchor.position = playerFighter.transform.position;
            cameraAnchor.forward = playerFighter.transform.forward;
            
            // A new anchor at the player's pose becomes the parent of the DOF animator, so its
            // clips move the focus point relative to the player. LookToPLayer later detaches the
            // anchor.
            dofHelperAnchor = new GameObject("DOF Helper Anchor");
            dofHelperAnchor.transform.position = playerFighter.transform.position;
            dofHelperAnchor.transform.rotation = playerFighter.transform.rotation;
            dofAnimator.transform.parent = dofHelperAnchor.transform;
            dofAnimator.transform.localPosition = Vector3.zero;
            dofAnimator.transform.rotation = Quaternion.identity;
            // Zeroes the camera's local pose so the camera Animator clips start from a known
            // origin.
            Camera.main.transform.localPosition = Vector3.zero;
            Camera.main.transform.rotation = Quaternion.identity;

            // Enemies are assigned by the enumeration order of the snapshot's fighters: the first
            // is mindundi, then hulk, spear and paladina. Any entries past the fourth are ignored,
            // and the lines below need all four.
            int i = 0;
            foreach (KeyValuePair<string, FighterData> keyValuePair in CombatManager.Instance.MatchSnapshot.enemyInfo.fighters)
            {
                if (i == 0) //Mindundi
                {
                    mindundi = CombatManager.Instance.GetFighter(keyValuePair.Key);
                }
                if (i == 1) //Hulk
                {
                    hulk = CombatManager.Instance.GetFighter(keyValuePair.Key);
                }
                if (i == 2) //Spear
                {
                    spear = CombatManager.Instance.GetFighter(keyValuePair.Key);
                }
                if (i == 3) //Paladina
                {
                    paladina = CombatManager.Instance.GetFighter(keyValuePair.Key);
                }
                i++;
            }
            
            // The 5 life on mindundi lets the 9999 damage in Cut3 kill it for certain. hulk and
            // paladina get 200 max life, and hulk also gets a push multiplier change.
            playerFighter.MyLifeModule.SetLife(100.0f);
            mindundi.MyLifeModule.SetLife(5.0f);
            hulk.MyLifeModule.SetMaxLife(200.0f);
            paladina.MyLifeModule.SetMaxLife(200.0f);
            hulk.MyStats.ModifyStat(StatType.PUSH_MULTIPLIER, 1.0f, true, true);

            playerFighter.gameObject.AddComponent<AnimationFXListener>();            
            // Only mindundi's listener is subscribed to the die event, which plays its death
            // effects.
            AnimationFXListener listener = mindundi.gameObject.AddComponent<AnimationFXListener>();
            listener.OnDieEvent += MindundiListener_OnDieEvent;
            
            mindundi.transform.Translate(initialEnemy1Offset, Space.Self);
            playerFighter.ChangeStatusToIntro();
            originalFov = Camera.main.fieldOfView;
            Camera.main.fieldOfView = initialFov;
            cameraTransform = Camera.main.transform;
            animationCameraListner = cameraTransform.gameObject.AddComponent<AnimationCameraListener>();
            // The soft order system is switched to None for the cinematic part.
            CombatManager.Instance.SoftOrderSystem.ChangeMode(SoftOrderSystem.OrderSystemMode.None);

            // Root motion is enabled so the intro clips can move the fighters; IntroEnds turns it
            // off again for every fighter.
            foreach (AbstractFighter fighter in FindObjectsOfType<AbstractFighter>())
            {
                fighter.SkillToggleRootMotion(true);
            }

            Initialized();

            ConfigureHud();
            Cut1();
        });
    }

    /// <summary>
    /// Runs every frame and hides the auto and surrender buttons again. It also switches the
    /// achievements system off whenever it reports itself enabled.
    /// </summary>
    private void Update()
    {
        if (newCombatHud != null && newCombatHud.autoButton != null)
        {
            newCombatHud.autoButton.gameObject.SetActive(false);
        }

        if (newCombatHud != null && newCombatHud.surrenderButton != null)
        {
            newCombatHud.surrenderButton.gameObject.SetActive(false);
        }

        if (AchievementsManager.Instance.GetToggleAchievementsSystem())
        {
            AchievementsManager.Instance.ToggleAchievementsSystem(false);
        }

        // During Cut2, once mindundi's Intro_Enemy_1_Cut_2 state is playing, MatchTarget moves its
        // root onto mindundiFinalPosition between 41% and 73% of the clip. The isMatchingTarget
        // check keeps a running match from being restarted each frame.
        if (currentStep == Step.Cut2)
        {
            if (!mindundi.MyAnimator.isMatchingTarget)
            {
                AnimatorStateInfo stateInfo = mindundi.MyAnimator.GetCurrentAnimatorStateInfo(0);

                if (stateInfo.IsName("Intro_Enemy_1_Cut_2"))
                {
                    mindundi.MyAnimator.MatchTarget(mindundiFinalPosition.position, mindundiFinalPosition.rotation, AvatarTarget.Root, new MatchTargetWeightMask(Vector3.one, 1.0f), 0.41f, 0.73f);
                }
            }
        }

        // Only the Cut1 and Cut2 idle handlers set currentCutEnded, and the next cut clears it, so
        // a tap starts Cut2 or Cut3 once. For example, a tap during Cut1 (0) invokes "Cut2".
        if(currentCutEnded){
            if(Input.GetMouseButtonDown(0)){
                string methodName = String.Format("Cut{0}", (int)currentStep + 2);
                Invoke(methodName, 0.0f);
            }
        }

        // Uses unscaled time, so the shadow stages keep their timing even when the time scale
        // changes.
        if(currentStep == Step.Cut3)
        {
            float cut3Time = Time.unscaledTime - cut3Started;
            switch (subStepIndex)
            {
                case 0:
                    if (cut3Time > 9.0f)
                    {
                        QualitySettings.shadowDistance = 18;
                        QualitySettings.shadowProjection = ShadowProjection.CloseFit;
                        subStepIndex++;
                    }
                    break;
                case 1:
                    if(cut3Time > 12.0f)
                    {
                        QualitySettings.shadowDistance = 45;
                        subStepIndex++;
                    }
                    break;
            }
        }
        else if (currentStep == Step.RotatingAroundFighter)
		{
			// In the final step, a tap exits only after the intro logo reports that it has ended.
			if(Input.GetMouseButtonDown(0) && introEndsLogo.HasEnded){
				GoToCity();
			}
		}
    }
    
    /// <summary>
    /// Hides the surrender, record and AR buttons and turns off the speed and auto toggles for the
    /// scripted fight.
    /// </summary>
    private void ConfigureHud()
    {
        newCombatHud.surrenderButton.gameObject.SetActive(false);
        newCombatHud.placeFightersState.recordCombatButton.gameObject.SetActive(false);
        newCombatHud.placeFightersState.arButton.gameObject.SetActive(false);
        newCombatHud.ToggleSpeedButton(false);
        newCombatHud.ToggleAutoButton(false);
    }

    /// <summary>
    /// Starts the first cut on the camera, the DOF helper and the player's knee idle, and enables
    /// the DOF effect if one was created.
    /// </summary>
    private void Cut1()
    {
        currentStep = Step.Cut1;
        currentCutEnded = false;

        cameraAnimator.Play("Intro_Camera_Cut_1");
        dofAnimator.Play("Intro_DOF_Helper_Cut_1");
        playerFighter.MyAnimator.Play("IntroKneeIdle");

        if(fxPro != null){
            fxPro.enabled = true;
		}

		// The handler stays subscribed, but it only reacts when the camera Animator enters
		// Idle1Cut1. That shows the first dialog and enables the tap prompt after 0.6 s.
		BehaviourStateNotification.onStateEnter += (string arg1, Animator arg2) => {
			if(arg2 == cameraAnimator){
				if(arg1 == "Idle1Cut1"){
					EndCurrentStep();

					dialogInstance = GameFSM.dialogManager.ShowDialog(new Vector3(0.5f, 0.3f, 0.0f), false, dialog, 0, Dialog.DialogPosition.DOWN).GetComponent<CombatDialogContainer>();
					dialogInstance.Init(textKeys[0]);

					Invoke("EnableTouchToContinue", 0.6f);
				}
			}
		};
    }

    private void Cut2()
    {
        // Hides the Cut1 dialog, so dialogInstance must already be set by the Cut1 handler.
        dialogInstance.gameObject.SetActive(false);
        currentStep = Step.Cut2;
        currentCutEnded = false;

        cameraAnimator.CrossFade("Intro_Camera_Cut_2", 0.2f);

        dofAnimator.Play("Intro_DOF_Helper_Cut_2");
        mindundi.GetComponent<Animator>().Play("Intro_Enemy_1_Cut_2");

        DisableTouchToContinue();

        // HandleChangeFovCut2 unsubscribes itself on its first call, so only the first
        // field-of-view event of Cut2 is applied, as a 0.2 s tween.
        animationCameraListner.OnChangeFovEvent += HandleChangeFovCut2;

        BehaviourStateNotification.onStateEnter += (string arg1, Animator arg2) => {
            if (arg2 == cameraAnimator)
            {
                if (arg1 == "Idle2Cut2")
                {
                    EndCurrentStep();

                    // A new dialog instance replaces dialogInstance, which Cut3 then hides.
                    dialogInstance = GameFSM.dialogManager.ShowDialog(new Vector3(0.6f, 0.8f, 0.0f), false, dialog, 0, Dialog.DialogPosition.UPPER_LEFT).GetComponent<CombatDialogContainer>();
                    dialogInstance.gameObject.SetActive(true);
                    dialogInstance.Init(textKeys[1]);

                    Invoke("EnableTouchToContinue", 0.6f);
                }
            }
        };
    }

    /// <summary>
    /// Cut3 has no idle state or tap. It ends when the camera Animator raises the custom time event
    /// "Cut3".
    /// </summary>
    private void Cut3()
    {
        dialogInstance.gameObject.SetActive(false);
        currentStep = Step.Cut3;
        currentCutEnded = false;

        cameraAnimator.CrossFade("Intro_Camera_Cut_3", 0.2f);

        dofAnimator.CrossFade("Intro_DOF_Helper_Cut_3", 0.2f);
        playerFighter.MyAnimator.CrossFade("Intro_Player_1_Cut_3", 0.2f);
        mindundi.MyAnimator.CrossFade("Intro_Enemy_1_Cut_3", 0.2f);

        // Player IK stays off for the scripted animation; IntroEnds disables it again after the
        // base call.
        playerFighter.MyIk.enabled = false;  

        DisableTouchToContinue();

        BehaviourStateNotification.onCustomTime += (string arg1, Animator arg2) => {
            if (arg2 == cameraAnimator) {
                if (arg1 == "Cut3") {
                    playerFighter.MyAnimator.CrossFade("PointAtEnemy", 0.2f);

                    // The camera Animator is stopped so the tweens can take over. Over 2.5 s the
                    // field of view returns to originalFov and the camera moves to
                    // cameraInitialPosition, and IntroEnds runs when the move completes.
                    cameraAnimator.enabled = false;
                    CombatDebugCamera camera = Camera.main.GetComponent<CombatDebugCamera>();
                    ChangeFovAnimation(originalFov, 2.5f);
					camera.transform.DORotate(cameraInitialPosition.rotation.eulerAngles, 2.5f);
					camera.transform.DOMove(cameraInitialPosition.position, 2.5f).OnComplete(() => {
						IntroEnds();
					});

					// mindundi's sound component is disabled and removed before the lethal damage.
					AbstractFighterFXAndSound soundController = mindundi.GetComponent<AbstractFighterFXAndSound>();

					if (soundController != null) {
						soundController.enabled = false;
						Destroy(mindundi.GetComponent<AbstractFighterFXAndSound>());
					}

					// 9999 damage is well above the 5 life set at spawn, so mindundi dies; its
					// Animator is then disabled.
					mindundi.MyLifeModule.DoDamage(9999.0f);
                    mindundi.GetComponent<Animator>().enabled = false;
                }
            }
        };

        cut3Started = Time.unscaledTime;
    }

    /// <summary>
    /// Switches the intro back to turn-based play: no automatic step increase, mindundi's marker
    /// removed, HUD world camera on, and both fighters snapped to their current positions. The
    /// health tutorial starts 0.3 s later.
    /// </summary>
    protected override void IntroEnds()
    {
        CombatManager.Instance.TurnsManager.autoStepsIncrease = false;

		newCombatHud.RemoveMarker(mindundi);
		newCombatHud.speedButtonToggle.gameObject.SetActive(false);
		base.IntroEnds();
		playerFighter.MyIk.enabled = false;
		newCombatHud.GetComponent<Canvas>().worldCamera.enabled = true;

        newCombatHud.surrenderButton.gameObject.SetActive(false);
        playerFighter.ToggleSnapToDesiredPosition(true, playerFighter.transform.position);
        mindundi.ToggleSnapToDesiredPosition(true, mindundi.transform.position);
        Invoke("AddHealthTutorial", 0.3f);

        foreach (AbstractFighter fighter in FindObjectsOfType<AbstractFighter>())
        {
            fighter.SkillToggleRootMotion(false);
        }
    }

    /// <summary>
    /// Every stage handler subscribes to the same OnTutorialComplete event, so each one filters by
    /// stage type before moving the chain on.
    /// </summary>
    private void AddHealthTutorial()
    {
        AddHealthTutorial healthTutorial = null;
        healthTutorial = tutorial.FindStage<AddHealthTutorial>();
        healthTutorial.StartTutorial(false);
        tutorial.OnTutorialComplete += (Type _stage) =>
        {
            if (_stage == typeof(AddHealthTutorial))
            {
                GameFSM.tutorialHelper.BlockAllButtons();
                GiveOrdertutorial();
            }
        };
    }

    /// <summary>
    /// When the drag-order stage completes, all buttons are blocked and the scripted spear kill
    /// starts.
    /// </summary>
    private void GiveOrdertutorial()
    {
        FirstCombatDragOrderTutorial orderTutorial = null;
        orderTutorial = tutorial.FindStage<FirstCombatDragOrderTutorial>();
        orderTutorial.StartTutorial(false);
        
        tutorial.OnTutorialComplete += (Type _stage) =>
        {
            if (_stage == typeof(FirstCombatDragOrderTutorial))
            {
                GameFSM.tutorialHelper.BlockAllButtons();
                KillSpear();
            }
        };
    }

    /// <summary>
    /// Zero start delays make every involved fighter act at once. The success handler returns 1
    /// whatever it is given, and the spear's kill ends the player's step and sends Paladina toward
    /// hex (1, 1).
    /// </summary>
    private void KillSpear()
    {
        playerFighter.SetDelayWhenStepStarts(0.0f);
        mindundi.SetDelayWhenStepStarts(0.0f);
        hulk.SetDelayWhenStepStarts(0.0f);
        paladina.SetDelayWhenStepStarts(0.0f);
        spear.SetDelayWhenStepStarts(0.0f);
        
        // Every success calculation for the player now yields 1.
        playerFighter.OnSuccesesCalculated += delegate (int _currentSuccess, AbstractFighter _target) { return 1; };

        CombatManager.Instance.TurnsManager.StartNextStep(playerFighter);
        spear.MyLifeModule.OnKill += (GameObject _who) =>
        {
            playerFighter.EndStep();
            MoveEnemyTowardsPlayer("Intro Paladina", new HexCoord(1, 1), false);
        };
    }

    /// <summary>
    /// Finds a fighter by its name, lowers its movement points by 1, sets a manual target hex and
    /// starts its step. When the move ends, the first call (false) sends Hulk to (0, 2) and the
    /// second (true) starts the tap tutorial.
    /// </summary>
    private void MoveEnemyTowardsPlayer(string fighterName, HexCoord location, bool continueTuturial)
    {
        GameFSM.tutorialHelper.BlockAllButtons();
        AbstractFighter fighter = null;
        AbstractFighter[] fighters = CombatManager.Instance.GetFighters(false);

        for(int i = 0; i < fighters.Length; i++)
        {
            AbstractFighter f = fighters[i];

            if (f.GetFighterName() == fighterName)
            {
                fighter = f;
                break;
            }
        }

        // If no fighter has this name, fighter stays null here.
        fighter.MyStats.ModifyStat(StatType.MOVEMENT_POINTS, -1.0f, true, false);
        fighter.selectingTarget.SetManualPosition(location);

        CombatManager.Instance.TurnsManager.StartNextStep(fighter);

        fighter.OnMovementEnded += delegate (bool range, AbstractFighter who) {
            if (continueTuturial)
            {
                PlayerTapTutorial();
            }
            else
            {
                MoveEnemyTowardsPlayer("Intro Hulk", new HexCoord(0, 2), true);
            }
        };
    }

    private void PlayerTapTutorial()
    {
        GameFSM.tutorialHelper.BlockAllButtons();
        FirstCombatTapOrderTutorial stage = null;
        stage = tutorial.FindStage<FirstCombatTapOrderTutorial>();
        stage.StartTutorial(false);

        tutorial.OnTutorialComplete += (Type _stage) =>
        {
            if (_stage == typeof(FirstCombatTapOrderTutorial))
            {
                GameFSM.tutorialHelper.BlockAllButtons();
                IntroFinaCut();
            }
        };
    }

    /// <summary>
    /// Starts the closing shot: the first entry of GetFighters(false) becomes the last standing
    /// enemy, all markers and combat UI are hidden, and the debug camera, its shake and its FSM are
    /// turned off so nothing else moves the camera.
    /// </summary>
    private void IntroFinaCut()
    {
        newCombatHud.RemoveMarker(playerFighter);

        currentStep = Step.RotatingAroundFighter;

        lastStandingEnemy = CombatManager.Instance.GetFighters(false)[0];

        AbstractFighter[] fighters = CombatManager.Instance.GetFighters();
        for(int i = 0; i < fighters.Length; i++) {
            FighterWorldMarker aliveMarker = newCombatHud.GetFighterMarker(fighters[i]);
            if(aliveMarker != null) {
                aliveMarker.ToggleOff();
                aliveMarker.ToggleLifeBar(false);
            }
        }

        newCombatHud.combatPanel.SetActive(false);
        newCombatHud.skillPointsParent.gameObject.SetActive(false);
        CombatManager.Instance.SkillsManager.gameObject.SetActive(false);

        SoundManager.Instance.Play2DSound(winCombatIntro, SoundManager.SoundMangerAudiomixers.VOICE);
        
        CombatDebugCamera camera = Camera.main.GetComponent<CombatDebugCamera>();
        camera.enabled = false;
        camera.GetComponent<CameraNoiseAndShake>().enabled = false;
        camera.GetComponent<FSM>().enabled = false;

        // On that enemy's kill, the player plays the win animation and confetti appears. The
        // camera moves after 0.3 s and the logo opens after timeToLaunchLogo.
        lastStandingEnemy.MyLifeModule.OnKill += (GameObject who) =>
        {
            lastStadingEnemyDead = true;
            playerFighter.MyAnimator.CrossFade("WinIntro", 0.3f);
            confetti.gameObject.SetActive(true);

            Invoke("LookToPLayer", 0.3f);
            Invoke("EnableEndsLogo", timeToLaunchLogo);
        };
    }

    #endregion

    /// <summary>
    /// The camera goes to finalCameraPosition1 when paladina is the last enemy and
    /// finalCameraPosition2 otherwise. It looks at a point 2.5 units above the player.
    /// </summary>
    private void LookToPLayer()
    {
        Transform finalPosition = lastStandingEnemy == paladina ? finalCameraPosition1 : finalCameraPosition2;
        cameraTransform.position = finalPosition.position;

        Vector3 lookPosition = playerFighter.transform.position + Vector3.up * 2.5f;
        cameraTransform.LookAt(lookPosition);

        // The DOF anchor is detached and placed on the look point, so the focus stays there.
        dofHelperAnchor.transform.parent = null;
        dofHelperAnchor.transform.position = lookPosition;
    }

    private void EndCurrentStep()
    {
        currentCutEnded = true;
    }

    /// <summary>
    /// Changes the field of view once, over 0.2 s, when the camera listener raises the event during
    /// Cut2.
    /// </summary>
    private void HandleChangeFovCut2(float _newFov)
    {
        animationCameraListner.OnChangeFovEvent -= HandleChangeFovCut2;
        ChangeFovAnimation(_newFov, 0.2f);
    }   

    private void ChangeFovAnimation(float _newFov, float _length)
    {
        Camera.main.DOFieldOfView(_newFov, _length);
    }

    public void EnableTouchToContinue()
    {
        touchToContinue.gameObject.SetActive(true);
    }

    /// <summary>
    /// Cancels a pending delayed enable, so a prompt scheduled 0.6 s after one cut cannot appear
    /// during the next.
    /// </summary>
    public void DisableTouchToContinue()
    {
        CancelInvoke("EnableTouchToContinue");
        touchToContinue.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the end logo with its sound and turns the HUD world camera back on; once the logo has
    /// ended, Update waits for a tap.
    /// </summary>
    private void EnableEndsLogo()
    {
		newCombatHud.surrenderButton.gameObject.SetActive(false);
		newCombatHud.GetComponent<Canvas>().worldCamera.enabled = true;
		introEndsLogo.Open();
		SoundManager.Instance.Play2DSound(showLogo, SoundManager.SoundMangerAudiomixers.VOICE);
    }

    /// <summary>
    /// Exits the match as ended, restores a 70 shadow distance and cancels a logo opening that is
    /// still pending.
    /// </summary>
    private void GoToCity()
	{
		newCombatHud.combatPanel.gameObject.SetActive(false);
		CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED, false);

		QualitySettings.shadowDistance = 70;

		CancelInvoke("EnableEndsLogo");
	}

    /// <summary>
    /// Plays mindundi's death effects when its listener raises the die event.
    /// </summary>
    private void MindundiListener_OnDieEvent()
    {
        mindundi.GetComponent<AbstractFighterFXAndSound>().DeadFx(mindundi.gameObject, AttackTypes.NORMAL);
    }
}
