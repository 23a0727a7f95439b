/*
 * Plays a scripted camera intro for a match: it saves the main camera's position, rotation and
 * field of view, moves the camera along one or more chained camera paths, and answers path events
 * by starting particle effects or showing a logo with sounds. Fighters stay hidden meanwhile. When
 * the last path finishes, a coroutine fades to black, restores the camera and fighters through
 * IntroEnds, fades back in and destroys the logo and itself. InitializeIntro must run first, since
 * it hooks the path events and captures the camera state that IntroEnds restores.
 */
using DG.Tweening;
using UnityEngine;

public partial class ScenarioIntro : MatchIntro
{
	public float cameraFov;
	public float fadeIntime;
	public float finalDelayBeforeFadein;
	public AudioClip flamesSound;
	public AudioClip logoSound;
	public string logoName;
	public Vector3 initialCameraPosition;
	public Quaternion initialCameraRotation;
	public float initiallCameraFov;
	public ParticleSystem[] particlesFX;

	public CameraFade cameraFade;
	public CameraPathAnimator cameraPathAnimator;
	public GameObject logo;

	private void OnDisable() {
		// Unhooks only the animator currently held in cameraPathAnimator, which after chaining is
		// the last path switched to.
		cameraPathAnimator.AnimationFinishedEvent -= new CameraPathAnimator.AnimationFinishedEventHandler(this.HandleAnimationFinishedEvent);
		cameraPathAnimator.AnimationCustomEvent -= new CameraPathAnimator.AnimationCustomEventHandler(this.HandleAnimationCustomEvent);
	}

	public override void InitializeIntro()
	{
		base.InitializeIntro();
		Camera camera = Camera.main;
		cameraFade = camera.GetComponent<CameraFade>();
		this.initialCameraPosition = camera.transform.position;
		this.initialCameraRotation = camera.transform.rotation;
		this.initiallCameraFov = camera.fieldOfView;
		camera.fieldOfView = this.cameraFov;
		this.ConfigurePath(camera.transform, this.cameraPathAnimator);
		this.cameraPathAnimator.Play();
		// The logo prefab is loaded from Resources under ArenaIntros by logoName, then replaced by
		// a hidden instance that the LaunchLogo event later shows; it is parented to the HUD
		// camera only if an object tagged HudCamera exists.
		logo = Resources.Load<GameObject>("ArenaIntros/" + this.logoName);
		logo = Object.Instantiate<GameObject>(this.logo);
		this.logo.gameObject.SetActive(false);
		GameObject cameraHud = GameObject.FindGameObjectWithTag("HudCamera");
		if (cameraHud != null)
		{
			this.logo.transform.SetParent(cameraHud.transform, false);
		}
		foreach (AbstractFighter fighter in CombatManager.Instance.GetFighters())
		{
			fighter.gameObject.SetActive(false);
		}
		Initialized();
	}

	private void ConfigurePath(Transform _anchor, CameraPathAnimator _pathAnimator)
	{
		_pathAnimator.animationObject = _anchor;
		_pathAnimator.AnimationCustomEvent += new CameraPathAnimator.AnimationCustomEventHandler(this.HandleAnimationCustomEvent);
		_pathAnimator.AnimationFinishedEvent += new CameraPathAnimator.AnimationFinishedEventHandler(this.HandleAnimationFinishedEvent);
	}

	private void HandleAnimationFinishedEvent()
	{
		// When this path links to a next one, that path's animator becomes the current one and is
		// attached to the main camera; only the final path starts the ending sequence.
		if (this.cameraPathAnimator.GetComponent<CameraPath>().nextPath != null)
		{
			this.cameraPathAnimator = this.cameraPathAnimator.GetComponent<CameraPath>().nextPath.GetComponent<CameraPathAnimator>();
			this.ConfigurePath(Camera.main.transform, this.cameraPathAnimator);
		}
		else
		{
			base.StartCoroutine (this.DelayedIntroEnds (this.finalDelayBeforeFadein, this.fadeIntime));
		}
	}

	private System.Collections.IEnumerator DelayedIntroEnds(float _delay, float _fadeInTime)
	{
		// Example: a delay of 1 and a fade time of 2 reach full black at 3 seconds; the camera and
		// fighters are restored while the screen is black, then it clears over 1 second.
		yield return new WaitForSeconds(_delay);
		cameraFade.StartFade(Color.black, _fadeInTime);
		yield return new WaitForSeconds(_fadeInTime);
		this.IntroEnds();
		cameraFade.StartFade(Color.clear, _fadeInTime / 2f);
		Destroy(this.logo.gameObject);
		Destroy(this.gameObject);
		yield break;
	}

	private void HandleAnimationCustomEvent(string _eventName)
	{
		if (_eventName == "Particles")
		{
			ParticleSystem[] array = this.particlesFX;
			for (int i = 0; i < array.Length; i++)
			{
				array[i].Play();
				SoundManager.Instance.Play2DSound(this.flamesSound, SoundManager.SoundMangerAudiomixers.SuperWeapons);
			}
		}
		else if (_eventName == "LaunchLogo")
		{
			this.logo.gameObject.SetActive(true);
			SoundManager.Instance.Play2DSound(this.logoSound, SoundManager.SoundMangerAudiomixers.SuperWeapons);
		}
	}

	protected override void IntroEnds()
	{
		Camera camera = Camera.main;
		camera.transform.position = this.initialCameraPosition;
		camera.transform.rotation = this.initialCameraRotation;
		camera.fieldOfView = this.initiallCameraFov;
		foreach (AbstractFighter fighter in CombatManager.Instance.GetFighters())
		{
			fighter.gameObject.SetActive(true);
		}
		base.IntroEnds();
	}
}
