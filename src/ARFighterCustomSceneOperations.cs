/*
 * Runs an AR session that shows one of the player's fighters in place of the city view. Starting a
 * session hides the city cameras, HUD input and building colliders, then loads the fighter
 * asynchronously and parents it under the AR content anchor; stopping undoes this and reopens the
 * fighter window. While running, pinch and rotate gestures from the helper scale and spin the
 * anchor, and a three-step coroutine tutorial (pinch, rotate, then a valid touch) is shown until
 * its completion counter reaches 3. A screenshot coroutine pauses all gesture handling through the
 * shared takingPhoto flag.
 */
using System;
using System.Collections;
using ElmeNex;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections.Generic;

public partial class ARFighterCustomSceneOperations : ARCustomSceneOperations
{
	/// <summary>The fighter shown in AR, set before the AR experience starts.</summary>
	[NonSerialized] public FighterData fighterData;
	/// <summary>Animator states of the poses the player can pick.</summary>
	public string[] posesNames = new string[0];
	/// <summary>
	/// Multiplier applied on top of the helper's RotationSpeed, in degrees per frame around the
	/// anchor's local up axis.
	/// </summary>
	public float rotationSpeed = 1f;
	public CameraScaleAndRotateModel scaleAndRotateHelper;
	public Camera mainCamera;

	private FighterArUi fighterArUi;
	private GameObject fighterModel;
	private ScreenResolutionChanger screenResolution;
	private bool takingPhoto;
	/// <summary>
	/// Generation counter: each start and each stop increments it, so a fighter load that finishes
	/// after its session ended sees a newer value.
	/// </summary>
	private int arSessionCount;
	private bool tutorialStep1Complete;
	private bool tutorialStep2Complete;

	public override void Initialize(ArFsm _arFsm)
	{
		base.Initialize(_arFsm);
		fighterArUi = _arFsm.arUI as FighterArUi;
	}

	public override void CustomArSessionStart()
	{
		var fighterAsyncId = fighterData.id + "_DETAIL";
		// Captured by the load callback below; compared there with the current counter to detect a
		// stale load.
		var session = ++arSessionCount;
		DeactivateCity();
		ArFsm.arController.ToggleContentCamera(false);
		takingPhoto = false;	
		FighterManager.Instance.InstantiateAsyncFighter(fighterAsyncId, fighterData, true, false,
			(go, y) =>
			{
				// The session was stopped or restarted while loading, so the loaded object is
				// destroyed and not shown.
				if (session != arSessionCount)
				{
					Destroy(go);
					return;
				}
				fighterModel = go;
				fighterModel.name = fighterData.id;
				InstantiateFighter(fighterModel);
				fighterAsyncId = string.Empty;
				fighterModel.GetComponent<FighterCityController>()
					.ToogleLookAt(ArFsm.arController.contentCamera.transform);
				fighterArUi.poseIndex = 0;
			}, null, new[] {FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY});
	}

	public override void CustomArSessionStopped()
	{
		ActivateCity();
		// Invalidates any fighter load still in flight for this session.
		arSessionCount++;
		// fighterModel is only set by the load callback; if the session stops before that, it is
		// still null here.
		if (fighterModel != null)
		{
			Destroy(fighterModel.gameObject);
			fighterModel = null;
		}
		scaleAndRotateHelper.Reset();
		var cityFighter = (CityFighter)CityManager.Instance.GetEntity(fighterData.id);
		CityHud.Instance.FighterWindow.OpenWithOwnedFighter(cityFighter);
	}

	public override void CustomArRunningStateEnter()
	{
		ArFsm.arController.ToggleContentCamera(true);
		UpdateScale();
		// Each tutorial completion adds one to this counter, so the tutorial is shown in the first
		// three sessions that finish it.
		if (GameFSM.gameData.fighterArTutorialDone < 3)
		{
			StartCoroutine(StartTutorial());
		}
		else
		{
			TutorialEnded();
		}
	}

	public override void CustomArRunningUpdate()
	{
		var anchor = ArFsm.arController.contentAnchor;

		// While a screenshot is being taken, no touch toggling, rotation or scaling happens; the
		// share coroutine restores touch afterwards.
		if (takingPhoto)
		{
			return;
		}
		else
		{
			// Touch is enabled only when neither a rotate nor a pinch gesture is active.
			if (!scaleAndRotateHelper.IsRotating && !scaleAndRotateHelper.IsPinching)
			{
				ArFsm.arController.ToggleTouch(true);
			}
			else
			{
				ArFsm.arController.ToggleTouch(false);
			}
		}

		if (scaleAndRotateHelper.IsRotating)
		{
			anchor.Rotate(Vector3.up * scaleAndRotateHelper.RotationSpeed * rotationSpeed,
				Space.Self);
		}

		if (scaleAndRotateHelper.IsPinching)
		{
			UpdateScale();
		}
	}

	private void UpdateScale()
	{
		// Inverted lerp of ScaleFactor, clamped to 0..1: a factor of 0 gives 8, 1 gives 0.5, and
		// 0.5 gives 4.25.
		var scaleSelected = Mathf.Lerp(0.5f, 8f, 1f - scaleAndRotateHelper.ScaleFactor);
		ArFsm.arController.ModifyScaleFactor(scaleSelected);
	}

	public override void CustomArRunningStateExit()
	{
		// Removes the handler in case the tutorial subscribed it but no valid touch arrived before
		// leaving the running state.
		ARController.OnTouchHit -= EndTutorialAfterOnTouchHit;
		fighterArUi.RunningStateExit();
	}
	public void SetPose(int index)
	{
		// Plays the pose by state name on the first Animator under the AR controller; index must
		// lie within posesNames.
		ArFsm.arController.gameObject.GetComponentInChildren<Animator>().Play(posesNames[index]);
	}
	public IEnumerator StartTutorial()
	{
		tutorialStep1Complete = false;
		tutorialStep2Complete = false;
		fighterArUi.tutorial.SetActive(true);
		fighterArUi.ShowScaleTutorial();
		scaleAndRotateHelper.ToggleRotation(false);
		// Step one ends on a pinch that moves ScaleFactor at least 0.05 away from its starting
		// value, with rotation disabled meanwhile.
		while (!tutorialStep1Complete)
		{
			yield return new WaitForEndOfFrame();
			if (scaleAndRotateHelper.IsPinching && Mathf.Abs(scaleAndRotateHelper.scaleFactorOnInit - scaleAndRotateHelper.ScaleFactor) >= 0.05f)
			{
				tutorialStep1Complete = true;
			}
		}
		fighterArUi.tutorial.SetActive(false);
		// Short gap between hiding one tutorial panel and showing the next.
		yield return new WaitForSeconds(0.2f);
		fighterArUi.ShowRotationTutorial();
		scaleAndRotateHelper.ToggleRotation(true);
		scaleAndRotateHelper.ToggleScale(false);
		while (!tutorialStep2Complete)
		{
			yield return new WaitForEndOfFrame();
			// Step two ends on a rotation faster than 0.35 in either direction, with scaling
			// disabled meanwhile.
			if (scaleAndRotateHelper.IsRotating && Mathf.Abs(scaleAndRotateHelper.RotationSpeed) > 0.35f)
			{
				tutorialStep2Complete = true;
			}
		}
		scaleAndRotateHelper.ToggleRotation(true);
		scaleAndRotateHelper.ToggleScale(true);
		fighterArUi.tutorial.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		fighterArUi.ShowPositionTutorial();
		// The last step has no loop; it ends when ARController reports a valid touch hit.
		ARController.OnTouchHit += EndTutorialAfterOnTouchHit;
	}

	private void TutorialEnded()
	{
		tutorialStep1Complete = true;
		tutorialStep2Complete = true;
		fighterArUi.TutorialEnd();
	}

	private void EndTutorialAfterOnTouchHit(bool _touchIsValid, Transform _anchor)
	{
		// TutorialEnded sets both flags too, so only the third step's touch is left to check here.
		if (tutorialStep1Complete && tutorialStep2Complete && _touchIsValid)
		{
			ARController.OnTouchHit -= EndTutorialAfterOnTouchHit;
			GameFSM.gameData.fighterArTutorialDone++;
			fighterArUi.TutorialEnd();
		}
	}

	public void InstantiateFighter(GameObject _fighter)
	{
		fighterModel = _fighter;
		// Parenting to the anchor makes the anchor's rotation and scale apply to the fighter.
		fighterModel.transform.SetParent(ArFsm.arController.contentAnchor);
		fighterModel.transform.localPosition = new Vector3(0, 0, 0);
		fighterModel.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		fighterModel.transform.MoveToLayer(20);
	}

	public void DeactivateCity()
	{
		GFFWindow.CloseAll(null);
		CityHud.Instance.hudCamera.enabled = false;
		mainCamera.gameObject.SetActive(false);
		CityHud.Instance.gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
		// Building colliders are turned off for the AR session and turned back on in ActivateCity.
		for (var i = 0; i < CityManager.Instance.buildingsInsideCity.Count; i++)
		{
			CityManager.Instance.buildingsInsideCity[i].GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void ActivateCity()
	{
		mainCamera.gameObject.SetActive(true);
		// Looked up again on each reactivation and re-initialized with the main camera and the
		// current resolution multiplier.
		screenResolution = FindObjectOfType<ScreenResolutionChanger>();
		screenResolution.Initialize(mainCamera, QualitySettingsConfigurator.Instance.resolutionMultiplier);
		CityHud.Instance.hudCamera.enabled = true;
		CityHud.Instance.gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;

		for (var i = 0; i < CityManager.Instance.buildingsInsideCity.Count; i++)
		{
			CityManager.Instance.buildingsInsideCity[i].GetComponent<BoxCollider>().enabled = true;
		}
	}

	public void ShareImage()
	{
		StartCoroutine("ShareImageCouroutine");
	}

	public IEnumerator ShareImageCouroutine()
	{
		// Checked by CustomArRunningUpdate, which skips gesture handling until this is cleared
		// below.
		takingPhoto = true;
		ArFsm.arController.ToggleShowPlanes(false);
		var natShare = ArFsm.arController.GetComponent<NativeShare>();
		fighterArUi.ToggleUI(false);
		if (natShare != null)
		{
			natShare.ShareScreenshotWithText("Gladiator Heroes AR", true);
		}
		// The UI stays hidden for half a second so the screenshot is taken without it, then the
		// UI, touch and planes are restored.
		yield return new WaitForSeconds(0.5f);
		fighterArUi.ToggleUI(true);
		fighterArUi.gameObject.SetActive(true);
		EventTracker.Instance.FighterShared();
		ArFsm.arController.ToggleTouch(true);
		takingPhoto = false;
		ArFsm.arController.ToggleShowPlanes(true);
		
	}
}
