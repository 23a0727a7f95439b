/*
 * Runs a scripted first match as a chain of camera cuts followed by tutorial stages.
 * InitializeIntro sets up post-processing and the HUD, then adds the player fighter; its callback
 * takes the first three enemies and starts Cut1. Each cut ends on an Animator notification that
 * sets currentCutEnded, and Update then turns a tap into a call to the next cut by name. After
 * Cut3 the camera tweens back and IntroEnds starts a chain of health, spear and stun-jump tutorial
 * steps, linked by delayed Invoke calls and kill or tutorial-complete events. The chain ends with
 * an orbiting win shot, a logo, and exit on tap.
 */
using DG.Tweening;
using FxProNS;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public partial class FirstCombatIntroNoOrders : MatchIntro
{
    public AudioClip crowdYeah;
    public Transform stunJumpPlayerPosition;
    public Transform stunJumpCameraPosition;

    /// <summary>
    /// Update builds the next cut's method name as "Cut" + ((int)currentStep + 2), so member order
    /// matters: Cut1 (0) leads to "Cut2" and Cut2 (1) leads to "Cut3".
    /// </summary>
    public enum Step { Cut1, Cut2, Cut3, RotatingAroundFighter }

    public AnimationCameraListener animationCameraListner;
    public Transform cameraAnchor;
    public Animator cameraAnimator;
    public Transform cameraInitialPosition;
    public Transform cameraTransform;
    public GameObject confetti;
    /// <summary>
    /// Set by EndCurrentStep when the camera animator reaches a cut's end marker and cleared when a
    /// cut starts; Update only advances on a tap while it is true.
    /// </summary>
    public bool currentCutEnded;
    public Step currentStep;
    /// <summary>
    /// Stamped with unscaled time so Update's Cut3 shadow changes are timed from the start of the
    /// cut whatever the time scale is.
    /// </summary>
    public float cut3Started;
    public Dialog dialog;
    public CombatDialogContainer dialogInstance;
    public Animator dofAnimator;
    public GameObject dofHelperAnchor;
    public FxPro fxPro;
    public AbstractFighter hulk;
    public Vector3 initialEnemy1Offset;
    public float initialFov;
    public IntroEndsLogo introEndsLogo;
    public AbstractFighter mindundi;
    public Transform mindundiFinalPosition;
    public NewCombatHud newCombatHud;
    public float originalFov;
    public AbstractFighter playerFighter;
    public CombatLevelPreset.FighterPosition playerFighterPosition;
    public AudioClip showLogo;
    public AbstractFighter spear;
    /// <summary>
    /// Counts Cut3 shadow changes: 0 waits for 9 s, 1 waits for 12 s, and 2 or more does nothing.
    /// </summary>
    public int subStepIndex;
    /// <summary>
    /// Index 0 is shown after Cut1 and index 1 after Cut2, so at least two keys are needed.
    /// </summary>
    public string[] textKeys;
    public float timeToLaunchLogo;
    public Text touchToContinue;
    public Tutorial tutorial;
    public AudioClip winCombatIntro;


	void Start()
	{
		tutorial = FindObjectOfType<Tutorial>();
		confetti.gameObject.SetActive(false);
	}

	
	public override void InitializeIntro()
	{
		base.InitializeIntro();

		// The player's data is built through the AI generator from the preset's type and
		// fighterPreset; it is only placed after AddPlayerFighterManually runs.
		FighterData playerFighterData = FighterManager.Instance.GenerateAIFighterData(playerFighterPosition.type, 0, 1, false, 1f, playerFighterPosition.fighterPreset, false, 1, null);
		newCombatHud = FindObjectOfType<NewCombatHud>();

		// FxPro is added disabled and Cut1 turns it on; when DOF is off, fxPro stays null, which
		// is why Cut1 checks it.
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
			fxPro.Quality = EffectsQuality.Ultra;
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

		// The prefab reference is replaced by its instance, parented under the HUD with local
		// layout kept (false), and hidden until a cut ends.
		touchToContinue = Instantiate(touchToContinue);
		touchToContinue.transform.SetParent(newCombatHud.transform, false);
		touchToContinue.gameObject.SetActive(false);
		// From() makes the alpha start at 0 and rise to the current value; an infinite yoyo loop
		// of 1.5 s per leg gives the pulsing prompt.
		DOTween.ToAlpha(() => touchToContinue.color, x => touchToContinue.color = x, 0f, 1.5f).SetLoops(-1, LoopType.Yoyo).From();

		introEndsLogo = Instantiate(introEndsLogo);
		introEndsLogo.transform.SetParent(newCombatHud.transform, false);

		// A short shadow range for the close-ups; Update widens it to 18 and then 45 during Cut3,
		// StunJump's completion sets it to 18, and GoToCity sets 70.
		QualitySettings.shadowDistance = 9f;
		QualitySettings.shadowProjection = ShadowProjection.StableFit;

		CombatManager.Instance.TurnsManager.automaticRecoverFromError = false;
		
		// All later setup runs in this callback once the player fighter exists, so Cut1 cannot
		// start before playerFighter and the enemies are assigned.
		CombatManager.Instance.AddPlayerFighterManually(playerFighterData, playerFighterPosition.position, playerFighterPosition.orientation, true, (obj) =>
		{
			playerFighter = obj;

			cameraAnimator = Camera.main.gameObject.GetComponent<Animator>();
			cameraAnchor.position = playerFighter.transform.position;
			cameraAnchor.forward = playerFighter.transform.forward;

			dofHelperAnchor = new GameObject("DOF Helper Anchor");
			dofHelperAnchor.transform.position = playerFighter.transform.position;
			dofHelperAnchor.transform.rotation = playerFighter.transform.rotation;

			dofAnimator.transform.parent = dofHelperAnchor.transform;
			dofAnimator.transform.localPosition = Vector3.zero;
			dofAnimator.transform.rotation = Quaternion.identity;

			Camera.main.transform.localPosition = Vector3.zero;
			Camera.main.transform.rotation = Quaternion.identity;

			int idx = 0;

			// Enemies are taken by enumeration order: the first becomes mindundi, the second hulk,
			// the third spear, and any others are ignored.
			foreach (KeyValuePair<string, FighterData> keyValuePair in CombatManager.Instance.MatchSnapshot.enemyInfo.fighters)
			{
				if (idx == 0)
				{
					mindundi = CombatManager.Instance.GetFighter(keyValuePair.Key, false);
				}
				if (idx == 1)
				{
					hulk = CombatManager.Instance.GetFighter(keyValuePair.Key, false);
				}
				if (idx == 2)
				{
					spear = CombatManager.Instance.GetFighter(keyValuePair.Key, false);
				}

				idx++;
			}

			playerFighter.MyLifeModule.SetLife(100);

			// Low life for this enemy, which Cut3 later kills with DoDamage(9999).
			mindundi.MyLifeModule.SetLife(5);

			playerFighter.gameObject.AddComponent<AnimationFXListener>();
			AnimationFXListener mindundiListener = mindundi.gameObject.AddComponent<AnimationFXListener>();
			mindundiListener.OnDieEvent += MindundiListener_OnDieEvent;
			// The offset is applied in the enemy's local space, so it moves relative to the way
			// the enemy faces.
			mindundi.transform.Translate(initialEnemy1Offset, Space.Self);

			playerFighter.ChangeStatusToIntro();

			// Kept so Cut3 can tween the field of view back once the intro shots, which start at
			// initialFov, are over.
			originalFov = Camera.main.fieldOfView;
			Camera.main.fieldOfView = initialFov;

			cameraTransform = Camera.main.transform;

			animationCameraListner = cameraTransform.gameObject.AddComponent<AnimationCameraListener>();

			Initialized();

			AbstractFighter[] fighters = FindObjectsOfType<AbstractFighter>();
			int i;

			// Root motion stays on for every fighter while the cuts play; IntroEnds switches it
			// off again.
			for (i = 0; i < fighters.Length; i++)
			{
				fighters[i].SkillToggleRootMotion(true);
			}

			ConfigureHud();

			Cut1();
		}, false);
	}


	void Update()
	{
		// Invoke with zero delay calls the cut method by name, so renaming Cut2 or Cut3 silently
		// stops the tap from working.
		if (currentCutEnded && Input.GetMouseButtonDown(0))
		{
			Invoke(string.Format("Cut{0}", (int) currentStep + 2), 0f);
		}

		switch (currentStep)
		{
			case Step.RotatingAroundFighter:
				// Orbits the camera about the player at 4 degrees per second of frame time.
				cameraTransform.RotateAround(playerFighter.transform.position, Vector3.up, Time.deltaTime * 4f);

				if (Input.GetMouseButtonDown(0) && introEndsLogo.HasEnded)
				{
					GoToCity();
				}

				break;
			case Step.Cut2:
				// The isMatchingTarget check keeps MatchTarget from being restarted every frame;
				// the root is moved onto mindundiFinalPosition between normalized times 0.41 and
				// 0.73 of the Cut2 clip.
				if (!mindundi.MyAnimator.isMatchingTarget)
				{
					AnimatorStateInfo animatorState = mindundi.MyAnimator.GetCurrentAnimatorStateInfo(0);
					if (animatorState.IsName("Intro_Enemy_1_Cut_2"))
					{
						mindundi.MyAnimator.MatchTarget(mindundiFinalPosition.position, mindundiFinalPosition.rotation, AvatarTarget.Root, new MatchTargetWeightMask(Vector3.one, 1f), 0.41f,
							0.73f);
					}
				}

				break;
			case Step.Cut3:
				// Example: at delta 10 s with subStepIndex 0, shadows become 18 with CloseFit; at
				// 12.5 s with index 1, they become 45.
				float delta = Time.unscaledTime - cut3Started;

				switch (subStepIndex)
				{
					case 0:
						if (delta > 9f)
						{
							QualitySettings.shadowDistance = 18f;
							QualitySettings.shadowProjection = ShadowProjection.CloseFit;
							subStepIndex++;
						}

						break;
					case 1:
						if (delta > 12f)
						{
							QualitySettings.shadowDistance = 45f;
							subStepIndex++;
						}

						break;
				}

				break;
		}

		// These buttons and the achievements system are forced off every frame, so anything that
		// turns them back on during the intro is undone on the next frame.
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
	}


	private void ConfigureHud()
	{
		newCombatHud.surrenderButton.gameObject.SetActive(false);
		newCombatHud.placeFightersState.recordCombatButton.gameObject.SetActive(false);
		newCombatHud.placeFightersState.arButton.gameObject.SetActive(false);
		newCombatHud.ToggleSpeedButton(false);
		newCombatHud.ToggleAutoButton(false);
	}
	
	private void Cut1()
	{
		cameraAnimator.Play("Intro_Camera_Cut_1");
		dofAnimator.Play("Intro_DOF_Helper_Cut_1");
		currentStep = Step.Cut1;
		currentCutEnded = false;
		playerFighter.MyAnimator.Play("IntroKneeIdle");

		if (fxPro != null)
		{
			fxPro.enabled = true;
		}

		// The cut ends when the camera animator enters "Idle1Cut1"; the first dialog is then shown
		// and the tap prompt appears after 0.6 s.
		BehaviourStateNotification.onStateEnter += (arg1, arg2) =>
		{
			if (arg1 == "Idle1Cut1" && arg2 == cameraAnimator)
			{
				EndCurrentStep();
				dialogInstance = GameFSM.dialogManager.ShowDialog(new Vector3(0.5f, 0.3f, 0f), false, dialog, 0f, Dialog.DialogPosition.DOWN)
					.GetComponent<CombatDialogContainer>();
				dialogInstance.Init(textKeys[0]);
				Invoke("EnableTouchToContinue", 0.6f);
			}
		};
	}
	
	private void Cut2()
	{
		// Relies on the dialog created at the end of Cut1.
		dialogInstance.gameObject.SetActive(false);
		currentStep = Step.Cut2;
		currentCutEnded = false;
		cameraAnimator.CrossFade("Intro_Camera_Cut_2", 0.2f);
		mindundi.GetComponent<Animator>().Play("Intro_Enemy_1_Cut_2");
		dofAnimator.Play("Intro_DOF_Helper_Cut_2");
		DisableTouchToContinue();

		// The handler removes itself, so only the first FOV event of Cut2 is tweened.
		animationCameraListner.OnChangeFovEvent += HandleChangeFovCut2;

		BehaviourStateNotification.onStateEnter += (arg1, arg2) =>
		{
			if (arg1 == "Idle2Cut2" && arg2 == cameraAnimator)
			{
				EndCurrentStep();
				dialogInstance = GameFSM.dialogManager.ShowDialog(new Vector3(0.6f, 0.8f, 0f), false, dialog, 0f, Dialog.DialogPosition.UPPER_LEFT)
					.GetComponent<CombatDialogContainer>();
				dialogInstance.gameObject.SetActive(true);
				dialogInstance.Init(textKeys[1]);
				Invoke("EnableTouchToContinue", 0.6f);
			}
		};
	}
	
	private void Cut3()
	{
		cut3Started = Time.unscaledTime;

		dialogInstance.gameObject.SetActive(false);
		currentStep = Step.Cut3;
		currentCutEnded = false;
		cameraAnimator.CrossFade("Intro_Camera_Cut_3", 0.2f);

		dofAnimator.CrossFade("Intro_DOF_Helper_Cut_3", 0.2f);
		playerFighter.MyAnimator.CrossFade("Intro_Player_1_Cut_3", 0.2f);
		mindundi.MyAnimator.CrossFade("Intro_Enemy_1_Cut_3", 0.2f);
		playerFighter.MyIk.enabled = false;

		DisableTouchToContinue();

		// Cut3 ends on a custom-time notification named "Cut3" rather than on a state entry.
		BehaviourStateNotification.onCustomTime += (arg1, arg2) =>
		{
			if (arg1 == "Cut3" && arg2 == cameraAnimator)
			{
				EndCurrentStep();
				playerFighter.MyAnimator.CrossFade("PointAtEnemy", 0.2f);
				// The animator is disabled so it no longer drives the camera while DOTween moves
				// it back to cameraInitialPosition over 2.5 s; IntroEnds runs when the move
				// completes.
				cameraAnimator.enabled = false;

				CombatDebugCamera debugCamera = Camera.main.GetComponent<CombatDebugCamera>();
				ChangeFovAnimation(originalFov, 2.5f);
				debugCamera.transform.DORotate(cameraInitialPosition.rotation.eulerAngles, 2.5f);
				debugCamera.transform.DOMove(cameraInitialPosition.position, 2.5f)
					.OnComplete(delegate { IntroEnds(); });

				AbstractFighterFXAndSound fxAndSound = mindundi.GetComponent<AbstractFighterFXAndSound>();

				if (fxAndSound != null)
				{
					fxAndSound.enabled = false;
					Destroy(fxAndSound);
				}

				// 9999 damage is far above the life of 5 set during setup.
				mindundi.MyLifeModule.DoDamage(9999);
				mindundi.GetComponent<Animator>().enabled = false;
			}
		};
	}

	/// <summary>
	/// Called from the end of the Cut3 camera tween; it hands the match over to the tutorial
	/// stages.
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

		// Each fighter is pinned to where it stands now, after the intro animations have moved it.
		playerFighter.ToggleSnapToDesiredPosition(true, playerFighter.transform.position);
		mindundi.ToggleSnapToDesiredPosition(true, mindundi.transform.position);

		Invoke("AddHealthTutorial", 0.3f);

		AbstractFighter[] fighters = FindObjectsOfType<AbstractFighter>();
		for (var i = 0; i < fighters.Length; i++)
		{
			fighters[i].SkillToggleRootMotion(false);
		}
	}

	private void AddHealthTutorial()
	{
		AddHealthTutorial stage = tutorial.FindStage<AddHealthTutorial>();
		stage.StartTutorial(false);

		// The completion event fires for every stage, so the handler acts only for
		// AddHealthTutorial.
		tutorial.OnTutorialComplete += delegate(Type _stage)
		{
			if (_stage == typeof(AddHealthTutorial))
			{
				GameFSM.tutorialHelper.BlockAllButtons();
				SpearAttackAfterAddHealthTutorial();
			}
		};
	}

	private void SpearAttackAfterAddHealthTutorial()
	{
		// Attack range -1 and movement +3, no jump attack, and a success result always replaced by
		// -3; StartNextStep then gives the turn to spear.
		spear.MyStats.ModifyStat(StatType.ATTACK_RANGE, -1f, true, false);
		spear.MyStats.ModifyStat(StatType.MOVEMENT_POINTS, 3f, true, false);
		spear.movingState.defaultMovementSkill.jumpAttack = false;
		playerFighter.MyAnimator.applyRootMotion = true;
		spear.OnSuccesesCalculated += (_currentSuccess, _target) => -3;
		CombatManager.Instance.memorableDeathDebugProbability = 1f;
		CombatManager.Instance.TurnsManager.StartNextStep(spear);
		// Once spear's life module raises OnKill, the stun-jump step follows 1.5 s later.
		spear.MyLifeModule.OnKill += delegate
		{
			playerFighter.MyIk.enabled = false;
			Invoke("StunJumpTutorial", 1.5f);
		};
	}
	
	private void StunJumpTutorial()
	{
		playerFighter.GetComponent<FighterRotationMovement>().LookAtPoint(hulk.transform.position, false, delegate
		{
			StunJumpTutorial stage = tutorial.FindStage<StunJumpTutorial>();
			stage.StartTutorial(false);
		});

		// From now on every active skill action that is created has its target forced to
		// stunJumpPlayerPosition.
		CombatManager.Instance.SkillsManager.OnActiveSkillActionCreated += _action =>
		{
			_action.HackTargetPosition(stunJumpPlayerPosition.position);
		};

		// When the stun-jump stage completes, the camera is frozen on a fixed 45-degree FOV shot
		// and the DOF anchor is moved onto the player's head.
		tutorial.OnTutorialComplete += delegate(Type _stage)
		{
			if (_stage == typeof(StunJumpTutorial))
			{
				QualitySettings.shadowDistance = 18f;
				newCombatHud.GetComponent<Canvas>().worldCamera.enabled = false;
				newCombatHud.GetComponent<GraphicRaycaster>().enabled = false;
				Camera.main.GetComponent<FSM>().enabled = false;
				Camera.main.transform.position = stunJumpCameraPosition.position;
				Camera.main.transform.rotation = stunJumpCameraPosition.rotation;
				Camera.main.fieldOfView = 45f;
				newCombatHud.RemoveMarker(playerFighter);
				newCombatHud.RemoveMarker(hulk);
				dofHelperAnchor.transform.parent = playerFighter.GetHead();
				dofHelperAnchor.transform.localPosition = Vector3.zero;
				dofAnimator.transform.localPosition = Vector3.zero;
				dofAnimator.enabled = false;
				playerFighter.MyIk.enabled = false;
			}
		};

		// Hulk's kill starts the win shot after 1 s, with the crowd sound played at once.
		hulk.MyLifeModule.OnKill += delegate
		{
			Invoke("RotatingAroundFighter", 1f);
			SoundManager.Instance.Play2DSound(crowdYeah);
		};
	}

	private void RotatingAroundFighter()
	{
		newCombatHud.RemoveMarker(playerFighter);

		playerFighter.MyAnimator.CrossFade("WinIntro", 0.3f);
		currentStep = Step.RotatingAroundFighter;
		// Example: a player at the origin facing +z gives a camera at (0, 3, 9), looking at (0,
		// 1.8, 0).
		cameraTransform.position = playerFighter.transform.position + playerFighter.transform.forward * 9f + Vector3.up * 3f;
		cameraTransform.LookAt(playerFighter.transform.position + Vector3.up * 1.8f);
		confetti.gameObject.SetActive(true);
		AbstractFighter[] fighters = CombatManager.Instance.GetFighters();
		int i;
		for (i = 0; i < fighters.Length; i++)
		{
			AbstractFighter fTarget = fighters[i];
			FighterWorldMarker marker = newCombatHud.GetFighterMarker(fTarget, false);
			if (marker != null)
			{
				marker.ToggleOff();
				marker.ToggleLifeBar(false);
			}
		}

		newCombatHud.combatPanel.SetActive(false);
		newCombatHud.skillPointsParent.gameObject.SetActive(false);
		CombatManager.Instance.SkillsManager.gameObject.SetActive(false);
		SoundManager.Instance.Play2DSound(winCombatIntro);
		// Update's RotatingAroundFighter branch waits for the logo's HasEnded before it accepts
		// the tap that exits.
		Invoke("EnableEndsLogo", timeToLaunchLogo);
	}

	private void EndCurrentStep()
	{
		currentCutEnded = true;
	}

	private void HandleChangeFovCut2(float _newFov)
	{
		animationCameraListner.OnChangeFovEvent -= HandleChangeFovCut2;
		ChangeFovAnimation(_newFov, 0.2f);
	}

	private void ChangeFovAnimation(float _newFov, float _length)
	{
		Camera.main.DOFieldOfView(_newFov, _length);
	}

	private void EnableTouchToContinue()
	{
		touchToContinue.gameObject.SetActive(true);
	}

	private void DisableTouchToContinue()
	{
		// Cancels a pending 0.6 s enable from the last cut, so the prompt doesn't appear during
		// the new cut.
		CancelInvoke("EnableTouchToContinue");
		touchToContinue.gameObject.SetActive(false);
	}

	private void EnableEndsLogo()
	{
		newCombatHud.surrenderButton.gameObject.SetActive(false);
		newCombatHud.GetComponent<Canvas>().worldCamera.enabled = true;
		introEndsLogo.Open();
		SoundManager.Instance.Play2DSound(showLogo);
	}

	private void GoToCity()
	{
		QualitySettings.shadowDistance = 70;
		newCombatHud.combatPanel.gameObject.SetActive(false);
		CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED, false, false);
		// Stops the logo from opening if the exit happens before timeToLaunchLogo has passed.
		CancelInvoke("EnableEndsLogo");
	}
	
	private void MindundiListener_OnDieEvent()
	{
		// Raised by mindundi's AnimationFXListener OnDieEvent and plays its normal death effect.
		mindundi.GetComponent<AbstractFighterFXAndSound>().DeadFx(mindundi.gameObject, AttackTypes.NORMAL);
	}
}
