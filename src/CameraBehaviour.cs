/*
 * Wraps the RTSCamera on the same object and exposes it through a static Instance for moving the
 * camera, toggling drag and zoom, and reading zoom. Initialize fetches RtsCamera, so GoTo,
 * GetFloorCenteredPosition and GetNormalizedZoom, which read it without a null check, need
 * Initialize first. Each frame where zoom changes, Update passes the inverted zoom progress to
 * DynamicRectCameraBounds. A tutorial lock blocks drag toggles and drag reports.
 * MoveToSpinPosition saves the position that ResetPosition later restores.
 */
using UnityEngine;

public partial class CameraBehaviour : MonoBehaviour
{
	/// <summary>Where the camera goes while the spin minigame is shown.</summary>
	public Transform spinCameraPositon;

	private Transform myTransform;
	private Vector3 originalRotation;
	private Vector3 lastPosition;
	private DynamicRectCameraBounds dynamicBounds;
	private float oldZoomProgress;
	private bool tutorialLocked;

	public static CameraBehaviour Instance { get; private set; }

	public bool FollowOnBorders
	{
		get
		{
			return RtsCamera.followMouse;
		}
		set
		{
			RtsCamera.followMouse = value;
		}
	}

	public RTSCamera RtsCamera { get; private set; }

	void Awake()
	{
		Instance = this;
		Input.simulateMouseWithTouches = true;

		myTransform = transform;
		originalRotation = myTransform.localEulerAngles;

		dynamicBounds = GetComponent<DynamicRectCameraBounds>();
		RTSCamera.OnZoom += HandleOnZoom;
	}

	void Start()
	{
		HandleOnZoom(RtsCamera);
	}

	void OnDestroy()
	{
		RTSCamera.OnZoom -= HandleOnZoom;
		Instance = null;
	}

	void Update()
	{
		if (dynamicBounds != null && RtsCamera != null)
		{
			// Inverted progress: a normalized zoom of 0.25 gives bounds progress 0.75.
			float _zoomProgress = 1.0f - RtsCamera.GetNormalizedZoomProgress();
			if (_zoomProgress != oldZoomProgress)
			{
				dynamicBounds.SetProgress(_zoomProgress);
				RtsCamera.UpdateAndCacheSegments();
			}

			oldZoomProgress = _zoomProgress;
		}
	}

	public void Initialize(Vector3 _initialPosition)
	{
		// A zero vector means keep the current position.
		if (_initialPosition != Vector3.zero)
		{
			myTransform.position = _initialPosition;
		}

		RtsCamera = GetComponent<RTSCamera>();
		RtsCamera.Initialize();
	}

	public Vector3 GetFloorCenteredPosition()
	{
		return RtsCamera.GetFloorPosition();
	}

	public void TutorialLockDrag(bool _toggle)
	{
		// Clears the lock first so ToggleDrag is not ignored, then applies the opposite of
		// _toggle: locking disables drag and unlocking enables it.
		tutorialLocked = false;
		ToggleDrag(!_toggle);
		tutorialLocked = _toggle;
	}

	public void ToggleDrag(bool _toggle)
	{
		if (tutorialLocked)
		{
			return;
		}

		if (RtsCamera != null)
		{
			RtsCamera.ToggleCamera(_toggle, RtsCamera.CanZoom);
		}
	}

	public void ToggleZoom(bool _toggle)
	{
		if (RtsCamera != null)
		{
			RtsCamera.ToggleCamera(RtsCamera.CanMove, _toggle);
		}
	}

	public void ToggleCamera(bool _toggle)
	{
		ToggleDrag(_toggle);
		ToggleZoom(_toggle);
	}

	public bool ThereWasADrag()
	{
		// While tutorial-locked, no drag is reported even if the camera moves.
		if (tutorialLocked || RtsCamera == null)
		{
			return false;
		}

		return RtsCamera.IsMoving;
	}

	public void GoTo(Vector3 _target, float _zoom = 0.5f, bool _smooth = true, float _transitionSmooth = 1f)
	{
		if (_smooth)
		{
			RtsCamera.GoTo(_target, _zoom, _transitionSmooth);
		}
		else
		{
			RtsCamera.GoTo(_target, _zoom, 0f);
		}
	}

	public float GetNormalizedZoom()
	{
		return RtsCamera.GetNormalizedZoomProgress();
	}

	void HandleOnZoom(RTSCamera _camera)
	{

	}

	public void MoveToSpinPosition()
	{
		// Saved even when spinCameraPositon is null.
		lastPosition = myTransform.position;

		if (spinCameraPositon != null)
		{
			transform.position = spinCameraPositon.position;
			transform.rotation = spinCameraPositon.rotation;
		}
	}

	public void ResetPosition()
	{
		// Restores the rotation captured in Awake, not the rotation from before the spin.
		transform.rotation = Quaternion.Euler(originalRotation);
		transform.position = lastPosition;
	}
}
