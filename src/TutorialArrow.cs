/*
 * Places a bouncing tutorial arrow on the active HUD canvas, either over a UI element or over a 3D
 * object. SetupArrow parents the arrow to the city, map or combat HUD and keeps it over a target
 * RectTransform. A click on the related button ends the tutorial step through EndArrow.
 * StartArrow3D projects a world position through the main camera and maps it onto the HUD with
 * ViewportToScreenPoint. Each tracking coroutine waits for the end of the frame and then starts a
 * new copy of itself, so the arrow is repositioned every frame.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;

public partial class TutorialArrow : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		myRectTransform = GetComponent<RectTransform>();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetupArrow(GameObject _target, RebornButton _button, float _yOffset)
	{
		Transform parent = null;
		// A HUD counts only if its root object is active in the hierarchy. The city HUD wins over
		// the map HUD, and a combat HUD is searched for last. If none is found, parent stays null
		// and the arrow is set at the scene root.
		if (CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeInHierarchy)
		{
			parent = CityHud.Instance.transform;
		}
		else if (MapHud.Instance != null && MapHud.Instance.transform.root.gameObject.activeInHierarchy)
		{
			parent = MapHud.Instance.transform;
			// Here the camera is only filled when empty, unlike CommonShowArrow, which refreshes
			// it on every call.
			if (hudCamera == null)
			{
				hudCamera = MapHud.Instance.GetComponent<Canvas>().worldCamera;
			}
		}
		else
		{
			NewCombatHud newCombatHud = Object.FindObjectOfType<NewCombatHud>();
			if (newCombatHud != null)
			{
				parent = newCombatHud.transform;
				if (hudCamera == null)
				{
					hudCamera = newCombatHud.GetComponent<Canvas>().worldCamera;
				}
			}
		}
		if (_button == null)
		{
			// When no button is given, the target itself must carry a RebornButton for the click
			// hookup below to work.
			_button = _target.GetComponent<RebornButton>();
		}
		button = _button;
		yOffset = _yOffset;
		cached = _target.GetComponent<RectTransform>();
		myRectTransform.SetParent(parent, false);
		arrow.rectTransform.localPosition = Vector3.zero;
		// Bounces the arrow between local y 0 and 50 every half second, forever, with yoyo loops.
		arrow.rectTransform.DOLocalMoveY(50f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetRelative(isRelative: false);
		button.OnClickEvent += EndArrow;
		// The arrow stays hidden until the tracking coroutine has positioned it once, so it never
		// shows at a stale spot.
		arrow.gameObject.SetActive(value: false);
		StartCoroutine(CustomUpdateUI());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetupSimple()
	{
		arrow.rectTransform.localPosition = Vector3.zero;
		arrow.rectTransform.DOLocalMoveY(50f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetRelative(isRelative: false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private IEnumerator CustomUpdateUI()
	{
		myRectTransform.position = myRectTransform.InverseTransformDirection(cached.position);
		// Position is reset just above on every pass, so yOffset is applied once per frame and
		// does not build up.
		myRectTransform.anchoredPosition = new Vector2(myRectTransform.anchoredPosition.x, myRectTransform.anchoredPosition.y + yOffset);
		yield return new WaitForEndOfFrame();
		arrow.gameObject.SetActive(value: true);
		StartCoroutine(CustomUpdateUI());
		yield break;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void EndArrow(GameObject _source)
	{
		if (button != null)
		{
			// Unsubscribing keeps a later click on the same button from ending the tutorial step
			// again.
			button.OnClickEvent -= EndArrow;
		}
		GameFSM.tutorialHelper.EndArrowAndResume(null, resume: true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StartArrow3D(GameObject _target, float _yOffset)
	{
		CommonShowArrow(_yOffset);
		targetCachedTransform = _target.transform;
		arrow.gameObject.SetActive(value: true);
		arrow.transform.localPosition = Vector3.zero;
		// The offset Vector3.up * yOffset is passed through the target's InverseTransformDirection
		// before being added to the target position.
		Vector3 vector = mainCamera.WorldToViewportPoint(targetCachedTransform.position + targetCachedTransform.InverseTransformDirection(Vector3.up * yOffset));
		myRectTransform.position = ViewportToScreenPoint(vector);
		// The relative tween runs on unscaled time, so the arrow keeps bouncing while the game is
		// paused.
		arrow.rectTransform.DOLocalMoveY(50f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetRelative()
			.SetUpdate(isIndependentUpdate: true);
		// Unity cannot start a coroutine on an inactive object, so tracking starts only when this
		// object is active.
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(CustomUpdate3D());
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StartArrow3D(GameObject _source, GameObject _target, float _yOffset)
	{
		CommonShowArrow(_yOffset);
		sourceCachedTransform = _source.transform;
		targetCachedTransform = _target.transform;
		Vector3 sourceViewportPoint = mainCamera.WorldToViewportPoint(sourceCachedTransform.position + sourceCachedTransform.InverseTransformDirection(Vector3.up * yOffset));
		// Zeroing z drops the camera depth, so both ends are mapped onto the HUD plane alike.
		sourceViewportPoint.z = 0f;
		arrow.rectTransform.position = ViewportToScreenPoint(sourceViewportPoint);
		Vector3 targetViewportPoint = mainCamera.WorldToViewportPoint(targetCachedTransform.position + targetCachedTransform.InverseTransformDirection(Vector3.up * yOffset));
		targetViewportPoint.z = 0f;
		Vector3 endValue = ViewportToScreenPoint(targetViewportPoint);
		// The arrow slides from the source point to the target point in 1.7 seconds and restarts
		// from the source each loop, with no tracking afterwards.
		arrow.rectTransform.DOMove(endValue, 1.7f).SetLoops(-1);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CommonShowArrow(float _yOffset)
	{
		Transform parent = null;
		if (CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeInHierarchy)
		{
			parent = CityHud.Instance.transform;
			hudCamera = CityHud.Instance.GetComponent<Canvas>().worldCamera;
		}
		else if (MapHud.Instance != null && MapHud.Instance.transform.root.gameObject.activeInHierarchy)
		{
			parent = MapHud.Instance.transform;
			hudCamera = MapHud.Instance.GetComponent<Canvas>().worldCamera;
		}
		else
		{
			NewCombatHud newCombatHud = Object.FindObjectOfType<NewCombatHud>();
			if (newCombatHud != null)
			{
				parent = newCombatHud.transform;
				hudCamera = newCombatHud.GetComponent<Canvas>().worldCamera;
			}
		}
		if (mainCamera == null)
		{
			mainCamera = ScreenResolutionChanger.RtCamera;
		}
		// Clearing the button means a later EndArrow will not unsubscribe from a button left over
		// from an earlier SetupArrow.
		button = null;
		myRectTransform.SetParent(parent, false);
		yOffset = _yOffset;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private IEnumerator CustomUpdate3D()
	{
		Vector3 vector = mainCamera.WorldToViewportPoint(targetCachedTransform.position + targetCachedTransform.InverseTransformDirection(Vector3.up * yOffset));
		myRectTransform.position = ViewportToScreenPoint(vector);
		yield return new WaitForEndOfFrame();
		StartCoroutine(CustomUpdate3D());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Vector3 ViewportToScreenPoint(Vector3 _viewport)
	{
		Vector3 result;
		if (hudCamera != null)
		{
			result = hudCamera.ViewportToWorldPoint(_viewport);
			Vector3 position = hudCamera.transform.position;
			// Sets depth to twice the near clip plane in front of the HUD camera, so the arrow
			// sits just past the near plane. Without a camera the viewport is scaled to pixels:
			// (0.5, 0.25) on a 1920x1080 screen gives (960, 270, 0).
			result.z = position.z + hudCamera.nearClipPlane * 2f;
		}
		else
		{
			result = new Vector3(_viewport.x * Screen.width, _viewport.y * Screen.height, 0f);
		}
		return result;
	}
}
