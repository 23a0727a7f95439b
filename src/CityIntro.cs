/*
 * Runs a one-time intro camera flight. Initialize moves the main camera along the path animator
 * and switches off camera control, the HUD camera and the city state machine. When the path
 * finishes, all three are switched back on, the intro object is destroyed and the stored callback
 * runs.
 */
using UnityEngine;
using System;

public partial class CityIntro : MonoBehaviour
{		
	public void Initialize(Action _callback)
	{
		callback = _callback;

		cameraComponent = Camera.main.GetComponent<CameraBehaviour>();
		cameraComponent.ToggleCamera(false);

		CityHud.Instance.hudCamera.enabled = false;

		CityManager.Instance.Fsm.enabled = false;

		Transform t = Camera.main.transform;
		cameraPathAnimator.animationObject = t;

		cameraPathAnimator.AnimationFinishedEvent += CameraPathAnimator_AnimationFinishedEvent;
		cameraPathAnimator.Play();
		SoundManager.Instance.Play2DSound(introSound, SoundManager.SoundMangerAudiomixers.Music);
	}

	private void CameraPathAnimator_AnimationFinishedEvent()
	{
		cameraComponent.ToggleCamera(true);
		CityHud.Instance.hudCamera.enabled = true;
		CityManager.Instance.Fsm.enabled = true;

		// Destroy takes effect at the end of the frame, so the callback on the next line still
		// runs.
		Destroy(gameObject);
		callback();
	}
}
