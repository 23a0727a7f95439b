/*
 * Keeps a UI widget over a fighter's head point by projecting that point from the 3D camera into
 * the HUD canvas camera every frame. Init must run first. The first call parents the widget under
 * the tagged HUD canvas and takes its cameras, and later calls only change the target and offset.
 * The widget deactivates itself when the target or its RectTransform is missing.
 */
using UnityEngine;

public partial class FighterFloatingWidget : MonoBehaviour
{
	public Camera camera2D;
	public Camera camera3D;
	public bool eye;
	public string hudCameraTag = "HudCamera";
	public RectTransform myRectTransform;
	public Vector3 offset;
	public AbstractFighter target;

	public bool setted {
		get { return eye; }
		private set { eye = value; }
	}

	private void Awake()
	{
		setted = false;

		if (myRectTransform == null)
			myRectTransform = GetComponent<RectTransform>();
	}

	void OnEnable()
	{
		if (target) {
			// Picks up a main camera that changed while the widget was disabled.
			if (Camera.main != camera3D && Camera.main != null) {
				camera3D = Camera.main;

				Reposition();
			}
		}
	}

	public void Init(AbstractFighter _fighter, Vector3 _offset = default(Vector3))
	{
		// The reparenting and camera lookup run once per widget, so reusing it for a new fighter
		// keeps the same HUD parent and cameras.
		if (!setted) {
			camera3D = Camera.main;

			var _hud = GameObject.FindWithTag(hudCameraTag).GetComponent<Canvas>();

			myRectTransform.SetParent(_hud.transform, false);

			camera2D = _hud.worldCamera;
		}

		offset = _offset;

		setted = true;

		target = _fighter;

		if (myRectTransform == null)
			myRectTransform = GetComponent<RectTransform>();

		Reposition();
	}

	void Update()
	{
		if (setted)
			Reposition();
	}

	void Reposition()
	{
		if (target && myRectTransform) {
			if (camera2D && camera3D) {
				var _validPoint = target.GetHeadPoint(false) + offset;

				// Maps the head point into the HUD canvas through viewport space, so both cameras
				// must be set.
				var _vptPoint = camera3D.WorldToViewportPoint(_validPoint);

				var _wPoint = camera2D.ViewportToWorldPoint(_vptPoint);

				_wPoint.z = 0;

				myRectTransform.position = _wPoint;
			}

			return;
		}

		// This is reached only when the target or myRectTransform is missing. Missing cameras only
		// skip the update.
		base.gameObject.SetActive(false);
	}

	public static void SetNew3DCamera(Camera _newCamera)
	{
		var _fighters = FindObjectsOfType<FighterFloatingWidget>();

		for (int i = 0; i < _fighters.Length; i++)
			_fighters[i].camera3D = _newCamera;
	}
}
