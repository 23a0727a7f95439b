using System;
using System.Collections.Generic;
using UnityEngine;

// Manages camera movement. Should be attached to the map camera.
public class RTSCamera : MonoBehaviour
{
	// Static event triggered whenever the camera zooms.

	#region Properties

	public static event Action<RTSCamera> OnZoom;
	// Setting this to false disables the camera's movement capabilities.
	public bool CanMove { get; private set; }

	// Setting this to false disables the camera's zooming capabilities.
	public bool CanZoom { get; private set; }

	// Whether or not the camera is currently moving.
	public bool IsMoving { get; private set; }

	// Whether or not an externally-triggered camera transition is underway.
	public bool IsTransitionActive { get; private set; }

	#endregion

	#region Constants

	// The MAX_ZOOM_DELTA value controls how much the camera's zoom can change per frame.
	private static readonly float MAX_ZOOM_DELTA;

	private static readonly float TIME_TO_READ_INERTIA; // how much time after a click has occured are we recording inertia vectors
	private static readonly float RAYCAST_MAX_DISTANCE; // maximum distance of the floor raycasts

	// This constant determines the amount of time during which the screen needs to be kept stationary
	// in order to force an inertia clearing.
	private static readonly float TIME_TO_CLEAR_INERTIA_IF_STATIONARY;

	// Determines how quickly the camera recovers when it has been zoomed past its limits.
	private static readonly float ZOOM_OUTOFLIMITS_RECOVER_SPEED;

	// This umbral determines the magnitude at which an inertia traslation clamp to zero occurs.
	private static readonly float INERTIA_MAGNITUDE_UMBRAL;

	#endregion

	#region Private Variables

	// The touch position during the previous frame.
	private Vector3 oldTouch0Position;

	private float screenResolutionChangerMultiplier;
	[SerializeField] private LayerMask layerMask;
	// The position where the current touch started.
	private Vector3 initialTouchPosition;

	// The constants that affect inertia traslation.
	private float timeCounter = 0f;
	private int currentIndex = 0;

	// The target two vectors for a smooth traslation.
	private Vector3 inertiaTraslation;
	private Vector3 targetTraslation;

	private Vector3[] vectorsForInertia;

	// Whether the camera was zooming during the last frame.
	private bool wasZooming;

	// Variables for traversing within bounded regions of the map.
	private AbstractCameraBounds cameraBounds;	// Our camera bounding shape.
	private List<AbstractCameraBounds.BoundsSegment> boundSegments = new List<AbstractCameraBounds.BoundsSegment>();	// The bound shape segments.
	
	// Variables for zooming.
	private float zoomLimitsOffset; // Determines the amount the camera will "spring" when zooming past the edge of each limit. 
	private float minZoom;
	private float maxZoom;
	private float zoomSpeed;
	private float zoomSpringUmbral;
	private AnimationCurve zoomSpringCurve;

	// Variables for smooth traversing.
	private float smooth;

	// Variables for transition control.
	private AnimationCurve transitionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f); // Time curve on which to evaluate transitions.
	private float transitionTime;   // The amount of time a given transition lasts.
	private float transitionT;  // Counter controlling the transition process.
	private Vector3 transitionOriginalPosition; // Transition starting point in 3D space.
	private Vector3 transitionTargetPosition;   // Transition target point in 3D space.

	// Variables for the inertia movement performed after a traversing finger has been lifted.
	private float inertiaMultiplier;    // The actual inertia multiplier to use. Controlled via the inspector.
	private float inertiaReduction;     // Inertia reduction per-frame.

	// Variables for screen borders following.
	public bool followMouse;   // Sets whether we want the camera to translate when the mouse hits the screen borders.
	private Rect normalizedFollowMouseBorder;   // Normalize rectangle for the screen borders.
	private float followBorderSpeedMultiplier;  // Speed multiplier for moving the camera close to a map border.
	private Camera cameraTarget;

	[SerializeField]
	private float umbralToStartMoving;

	// Stationary mouse movement trackers.

	// How much time the mouse hasn't moved.
	private float stationaryCounter;

	#endregion

	#region MonoBehaviour Methods

	// Initializes the inertia buffer and enables movement and zoom.
	private void Awake()
	{
		oldTouch0Position = Input.mousePosition;
		// Sizes the ring buffer to one slot per frame at 60 fps over the inertia window: 0.1 /
		// 0.01666 = 6.0, ceil gives 6 slots. Slower frame rates fill fewer slots before the window
		// ends.
		vectorsForInertia = new Vector3[Mathf.CeilToInt(TIME_TO_READ_INERTIA / 0.0166666675f)];
		CanMove = CanZoom = true;
	}

	// Start() method.
	private void Start()
	{
		UpdateAndCacheSegments();
	}

	public void Initialize()
	{
		cameraTarget = ScreenResolutionChanger.RtCamera;
	}

	// We unbind our camera events (to avoid memory clutter).
	private void OnDestroy()
	{
		// Clears every subscriber of the static event, including those attached to other
		// instances.
		OnZoom = null;  
	}

	// Update() method.
	private void Update()
	{
		if (IsTransitionActive)
		{
			TransitionUpdateMethod();
		}
		else if (followMouse)
		{
			FollowMouseUpdateMethod();
		}
		else
		{
			RTSUpdateMethod();
		}
	}

	// Draws the cached bound segments as gizmos.
	private void DrawBoundSegments()
	{
		foreach (AbstractCameraBounds.BoundsSegment boundsSegment in boundSegments)
		{
			Gizmos.DrawLine(boundsSegment.pointA, boundsSegment.pointB);
		}
	}

	// Resets camera movement and sets the Movement and Zoom variables.
	public void ToggleCamera(bool _movement, bool _zoom)
	{
		if (CanMove != _movement)
		{
			CanMove = _movement;
			// Inertia is cleared only when movement is actually toggled, so a pending fling can't
			// carry over into a locked or unlocked state.
			ClearInertia();
		}
		CanZoom = _zoom;
	}

	// This functions all sets off a transition which takes the map to a given position,
	// at a given zoom distance between the minimum and maximum zoom levels.
	// If the time parameter is passed in as zero, we achieve an instant transition to the given
	// spot.
	public void GoTo(Vector3 _newPosition, float _zoomProgress, float _time = 0.0f)
	{
		ClearInertia();
		Vector3 backward = base.transform.forward * -1f;
		Vector3 minZoomPosition = _newPosition + backward * minZoom;
		Vector3 maxZoomPosition = _newPosition + backward * maxZoom;
		// _zoomProgress 0 places the camera minZoom back from the point, 1 places it maxZoom back;
		// values outside 0..1 extrapolate.
		transitionTargetPosition = Vector3.Lerp(minZoomPosition, maxZoomPosition, _zoomProgress);
		if (_time != 0f)
		{
			IsTransitionActive = true;
			transitionT = 0f;
			transitionTime = _time;
			transitionOriginalPosition = base.transform.position;
		}
		else
		{
			base.transform.position = transitionTargetPosition;
		}
	}

	// Returns the normalized Raycast intersection between this camera and the floor.
	public Vector3 GetFloorPosition()
	{
		Vector3 _hit = Vector3.zero;
		GetHit(base.transform.position, out _hit);
		return _hit;
	}

	// Updates cameraBounds and the cached BoundsSegments.
	public void UpdateAndCacheSegments()
	{
		if (cameraBounds == null)
		{
			cameraBounds = GetComponent<AbstractCameraBounds>();
		}
		if (cameraBounds != null)
		{
			boundSegments.Clear();
			boundSegments.AddRange(cameraBounds.GetBoundsSegments());
			cameraBounds.PlaceCameraInsideShape();
		}
		else
		{
			// Without a bounds component the camera disables itself, so Update never runs
			// unbounded.
			base.enabled = false;
		}
	}
	#endregion
	
	#region Style-Related Methods

	// RTS style camera movement.
	private void RTSUpdateMethod()
	{
		int touchCount = Input.touchCount;
		Vector3 traslation = Vector3.zero;
		Vector3 touchPosition = Vector3.zero;
		if (Input.GetMouseButton(0))
		{
			touchPosition = Input.mousePosition;
		}
		if (Input.GetMouseButtonDown(0))
		{
			IsMoving = false;
			oldTouch0Position = touchPosition;
			initialTouchPosition = touchPosition;
			ClearInertia();
		}
		if (Input.GetMouseButtonUp(0) && !wasZooming)
		{
			inertiaTraslation = GetInertiaTraslation();
		}

		if (touchCount == 2 && CanZoom)
		{
			Touch touch = Input.touches[0];
			Touch touch2 = Input.touches[1];
			if (touch.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved)
			{
				Vector2 touchLastPosition = touch.position - touch.deltaPosition;
				Vector2 touch2LastPosition = touch2.position - touch2.deltaPosition;
				traslation = ZoomTraslation(touch.position, touch2.position, touchLastPosition, touch2LastPosition);
				traslation = ZoomClamp(traslation);
				if (OnZoom != null)
				{
					OnZoom(this);
				}
			}
			ClearInertia();
			wasZooming = true;
		}
		else if (Input.mouseScrollDelta.magnitude > 0f && CanZoom)
		{
			traslation = ZoomTraslation(Input.mouseScrollDelta);
			traslation = ZoomClamp(traslation);
			ClearInertia();
			wasZooming = true;
			if (OnZoom != null)
			{
				OnZoom(this);
			}
		}
		else
		{
			if (wasZooming)
			{
				wasZooming = false;
				// After a pinch or scroll ends, the reference point is reset to the current touch
				// so the first pan frame doesn't jump by the whole distance moved while zooming.
				oldTouch0Position = touchPosition;
			}

			bool dragging = (touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved)
				|| (Application.isEditor && touchCount == 0 && Input.GetMouseButton(0));
			dragging = dragging && CanMove;
			if (dragging)
			{
				// Movement is measured from where the touch started, not last frame, so small
				// jitter below the threshold never moves the camera.
				if (!IsMoving)
				{
					Vector3 startTraslation = PixelPerfectPanTraslation(touchPosition, initialTouchPosition);
					// Compares squared distance, so umbralToStartMoving is in squared world units:
					// a value of 0.25 means the pointer must travel 0.5 units on the floor before
					// a pan starts.
					if (startTraslation.sqrMagnitude > umbralToStartMoving)
					{
						IsMoving = true;
					}
				}
				if (IsMoving)
				{
					traslation = PixelPerfectPanTraslation(touchPosition, oldTouch0Position);
					oldTouch0Position = touchPosition;
					// Once the inertia window has elapsed, the buffer is wiped so only the last
					// ~0.1 s of drag feeds the fling; older samples would dilute the release
					// velocity.
					if (timeCounter >= TIME_TO_READ_INERTIA)
					{
						ClearInertia();
					}
					vectorsForInertia[currentIndex] = traslation * inertiaMultiplier;
					// Wraps around the fixed buffer; with 6 slots, index 5 goes back to 0.
					currentIndex = (currentIndex + 1) % vectorsForInertia.Length;
					timeCounter += Time.deltaTime;
				}
				else
				{
					traslation = Vector3.zero;
				}
				stationaryCounter = 0f;
			}
			else if (touchCount == 1 && Input.touches[0].phase == TouchPhase.Stationary)
			{
				stationaryCounter += Time.deltaTime;
				if (stationaryCounter >= TIME_TO_CLEAR_INERTIA_IF_STATIONARY)
				{
					ClearInertia();
					stationaryCounter = 0f;
				}
			}
		}

		if (!wasZooming)
		{
			float normalizedZoomProgress = GetNormalizedZoomProgress();
			if (normalizedZoomProgress > 1f)
			{
				// Past the zoom limits the camera is pulled back along its forward axis,
				// proportional to the overshoot: progress 1.2 gives 0.2 * dt * 100 per frame.
				// Skipped while zooming so the spring doesn't fight the user.
				traslation += base.transform.forward * (normalizedZoomProgress - 1f) * Time.deltaTime * ZOOM_OUTOFLIMITS_RECOVER_SPEED;
			}
			else if (normalizedZoomProgress < 0f)
			{
				traslation += base.transform.forward * normalizedZoomProgress * Time.deltaTime * ZOOM_OUTOFLIMITS_RECOVER_SPEED;
			}
		}

		// Inertia is only applied with the button released; the same vector then decays
		// geometrically by inertiaReduction each frame.
		if (!Input.GetMouseButton(0))
		{
			traslation += inertiaTraslation;
			inertiaTraslation *= inertiaReduction;
		}
		// Smooths toward the raw translation; with smooth * dt >= 1 this snaps straight to the
		// target.
		targetTraslation = Vector3.Lerp(targetTraslation, traslation, Time.deltaTime * smooth);
		traslation = targetTraslation;
		if (traslation.sqrMagnitude > 0f)
		{
			Vector3 _leftOver = Vector3.zero;
			AbstractCameraBounds.BoundsSegment _intersectionSegment = null;
			// Horizontal movement is cut at the first bound edge it would cross; whatever is cut
			// off is redirected along that edge by BordersSlide.
			traslation = BoundsClamp(traslation, ref _leftOver, ref _intersectionSegment);
			base.transform.position += traslation;
			if (_leftOver != Vector3.zero)
			{
				base.transform.position += BordersSlide(_leftOver, _intersectionSegment);
			}
		}
	}

	// Camera transition update method.
	private void TransitionUpdateMethod()
	{
		float t = transitionCurve.Evaluate(transitionT);
		Vector3 traslation = Vector3.Lerp(transitionOriginalPosition, transitionTargetPosition, t) - base.transform.position;
		Vector3 _leftOver = Vector3.zero;
		AbstractCameraBounds.BoundsSegment _intersectionSegment = null;
		traslation = BoundsClamp(traslation, ref _leftOver, ref _intersectionSegment);
		base.transform.position += traslation;
		// A zero transitionTime never reaches here, because GoTo snaps instantly when _time is 0.
		transitionT += Time.deltaTime / transitionTime;
		// Hitting a bound ends the transition at once, so the camera doesn't keep pushing against
		// the edge.
		if (_intersectionSegment != null)
		{
			t = 1f;
		}
		if (t >= 1f)
		{
			IsTransitionActive = false;
			oldTouch0Position = Input.mousePosition;
			if (OnZoom != null)
			{
				OnZoom(this);
			}
		}
	}

	// Moves the camera when the mouse approaches the screen borders.
	private void FollowMouseUpdateMethod()
	{
		Vector3 viewportPosition = cameraTarget.ScreenToViewportPoint(Input.mousePosition);
		Rect rect = normalizedFollowMouseBorder;
		float right = rect.width;
		// The same width and height serve as both upper and lower thresholds, mirrored around the
		// viewport centre.
		float left = 1f - rect.width;
		float top = rect.height;
		float bottom = 1f - rect.height;
		float horizontal = 0f;
		float vertical = 0f;
		if (viewportPosition.x > right)
		{
			horizontal = viewportPosition.x - right;
		}
		else if (viewportPosition.x < left)
		{
			horizontal = viewportPosition.x - left;
		}
		if (viewportPosition.y > top)
		{
			vertical = viewportPosition.y - top;
		}
		else if (viewportPosition.y < bottom)
		{
			vertical = viewportPosition.y - bottom;
		}

		Vector3 direction = new Vector3(horizontal, 0f, vertical);
		Vector3 traslation = cameraTarget.transform.TransformDirection(direction);
		traslation *= followBorderSpeedMultiplier;
		traslation.y = 0f;
		Vector3 _leftOver = Vector3.zero;
		AbstractCameraBounds.BoundsSegment _intersectionSegment = null;
		traslation = BoundsClamp(traslation, ref _leftOver, ref _intersectionSegment);
		base.transform.position += traslation;
		if (_leftOver != Vector3.zero)
		{
			traslation = BordersSlide(_leftOver, _intersectionSegment);
			base.transform.position += traslation;
		}
	}

	// Returns the traslation delta between the current mouse position, and a second position (typically last frame's one),
	// taking into account the new position of the camera (since we want to keep the point, pixel perfect).
	private Vector3 PixelPerfectPanTraslation(Vector2 _currentPosition, Vector2 _lastPosition)
	{
		Vector3 lastHit;
		Vector3 currentHit;
		// If either screen point misses the floor layer, no pan happens this frame rather than
		// using a zero hit.
		if (!GetHit(_lastPosition, out lastHit))
		{
			return Vector3.zero;
		}
		if (!GetHit(_currentPosition, out currentHit))
		{
			return Vector3.zero;
		}
		// Negated so content follows the finger: dragging right moves the camera left. Y is
		// dropped so panning never changes height.
		Vector3 pan = currentHit - lastHit;
		pan *= -1f;
		pan.y = 0f;
		return pan;
	}

	// Returns an adjusted zoom traslation vector.
	private Vector3 ZoomTraslation(Vector2 touch0CurrentPosition, Vector2 touch1CurrentPosition, Vector2 touch0LastPosition, Vector2 touch1LastPosition)
	{
		if (cameraTarget == null)
		{
			return Vector3.zero;
		}
		Vector3 traslation = Vector3.zero;
		Vector3 touch0CurrentHit;
		Vector3 touch1CurrentHit;
		Vector3 touch0LastHit;
		Vector3 touch1LastHit;
		GetHit(touch0CurrentPosition, out touch0CurrentHit);
		GetHit(touch1CurrentPosition, out touch1CurrentHit);
		GetHit(touch0LastPosition, out touch0LastHit);
		GetHit(touch1LastPosition, out touch1LastHit);
		Vector3 currentDistance = touch0CurrentHit - touch1CurrentHit;
		Vector3 lastDistance = touch0LastHit - touch1LastHit;
		float delta = currentDistance.magnitude - lastDistance.magnitude;
		delta = ClampZoomDelta(delta);
		// The pinch midpoint drives both the zoom direction and an extra pan, keeping the point
		// between the fingers fixed under them.
		Vector2 currentCenter = (touch1CurrentPosition + touch0CurrentPosition) / 2f;
		Ray ray = cameraTarget.ScreenPointToRay(currentCenter);
		traslation = ray.direction * delta * zoomSpeed * Time.deltaTime;
		Vector2 lastCenter = (touch1LastPosition + touch0LastPosition) / 2f;
		traslation += PixelPerfectPanTraslation(currentCenter, lastCenter);
		return traslation;
	}

	private Vector3 ZoomTraslation(Vector2 scrollDelta)
	{
		if (cameraTarget == null)
		{
			return Vector3.zero;
		}
		float y = scrollDelta.y;
		y = ClampZoomDelta(y);
		Vector3 direction = cameraTarget.ScreenPointToRay(Input.mousePosition).direction;
		// Scroll zoom runs at half the pinch speed.
		return direction * y * Time.deltaTime * (zoomSpeed / 2f);
	}

	// Returns an inertia traslation if the forces are strong enough (or a zero vector otherwise).
	private Vector3 GetInertiaTraslation()
	{
		Vector3 result = Vector3.zero;
		Vector3 sum = Vector3.zero;
		int count = 0;
		for (int i = 0; i < vectorsForInertia.Length; i++)
		{
			Vector3 vector = vectorsForInertia[i];
			// Zero or near-zero samples are skipped so empty slots and micro-jitter don't pull the
			// average down; count stays 0 when nothing qualifies and the result is zero.
			if (vector != Vector3.zero && vector.sqrMagnitude > 1E-06f)
			{
				sum += vector;
				count++;
			}
		}
		if (count > 0)
		{
			result = sum / count;
			// Averages below 0.02 world units per frame are dropped so a slow release doesn't
			// produce a creeping drift.
			if (result.magnitude < INERTIA_MAGNITUDE_UMBRAL)
			{
				result = Vector3.zero;
			}
		}
		return result;
	}

	// Clamps a zoom traslation multiplier depending on the limits we are approaching (which depend on
	// the zoom level).
	private Vector3 ZoomClamp(Vector3 _traslation)
	{
		Vector3 result = _traslation;
		float normalizedZoomProgress = GetNormalizedZoomProgress();
		Vector3 localTraslation = base.transform.InverseTransformDirection(_traslation);
		float springProgress = 1f;
		// Zooming in (positive local z) near the min limit, or out near the max limit, scales
		// speed by a spring curve over how far into the spring zone the camera is; outside that
		// zone springProgress stays 1.
		if (localTraslation.z > 0f && normalizedZoomProgress + zoomLimitsOffset <= zoomSpringUmbral)
		{
			springProgress = (normalizedZoomProgress + zoomLimitsOffset) / zoomSpringUmbral;
		}
		else if (localTraslation.z < 0f && normalizedZoomProgress + zoomLimitsOffset >= 1f - zoomSpringUmbral)
		{
			springProgress = (1f - normalizedZoomProgress + zoomLimitsOffset) / zoomSpringUmbral;
		}
		result *= zoomSpringCurve.Evaluate(springProgress);
		return result;
	}

	// Clamps a translation according to the camera bounds. Returns the possible translation
	// and the left over amount for bound slide.
	public Vector3 BoundsClamp(Vector3 _traslation, ref Vector3 _leftOver, ref AbstractCameraBounds.BoundsSegment _intersectionSegment)
	{
		float height = _traslation.y;
		_traslation.y = 0f;
		Vector3 result = _traslation;
		float closestDistance = float.MaxValue;
		Vector3 closestHit = Vector3.zero;
		Vector3 position = new Vector3(base.transform.position.x, 0f, base.transform.position.z);
		AbstractCameraBounds.BoundsSegment closestSegment = null;
		for (int i = 0; i < boundSegments.Count; i++)
		{
			AbstractCameraBounds.BoundsSegment boundsSegment = boundSegments[i];
			Vector3 cross = Vector3.Cross(_traslation, boundsSegment.Direction);
			// Only segments whose direction crosses the translation with positive y are
			// candidates; this picks edges the camera is heading outward through, assuming a
			// consistent winding of the bound shape.
			if (cross.y <= 0f)
			{
				continue;
			}
			Vector3 _hit = Vector3.zero;
			if (!boundsSegment.LineLineIntersection(out _hit, position, _traslation))
			{
				continue;
			}
			float distance = (_hit - position).sqrMagnitude;
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closestHit = _hit;
				closestSegment = boundsSegment;
			}
		}
		// A hit exactly at the world origin is treated as no hit.
		if (closestHit != Vector3.zero)
		{
			// The move is clamped only if its end point lies past the nearest edge; otherwise the
			// full translation is kept.
			if (Vector3.Cross(closestSegment.Direction, closestHit - (position + result)).y > 0f)
			{
				result = closestHit - position;
				_leftOver = _traslation - result;
				_intersectionSegment = closestSegment;
			}
		}
		// Height is removed before the 2D bound tests and restored afterward, so zoom movement
		// along y is never clamped by the bounds.
		result.y = height;
		return result;
	}

	// Clamps the delta zoom amount (to avoid sudden jumps between both ends of a zoom transition).
	private float ClampZoomDelta(float _originalDelta)
	{
		// Keeps the sign and caps the magnitude at 6, so a delta of -10 becomes -6.
		float sign = Mathf.Sign(_originalDelta);
		float magnitude = Mathf.Clamp(Mathf.Abs(_originalDelta), 0f, MAX_ZOOM_DELTA);
		return magnitude * sign;
	}

	// Provides the shifting/sliding vector for bound edge limits. Receives the bounding
	// shape segment we should slide towards.
	private Vector3 BordersSlide(Vector3 _traslationLeftOver, AbstractCameraBounds.BoundsSegment _intersectionSegment)
	{
		Vector3 slide = Vector3.zero;
		Vector3 position = base.transform.position;
		position.y = 0f;
		float currentHeight = _traslationLeftOver.y;
		_traslationLeftOver.y = 0f;
		slide = Vector3.Project(_traslationLeftOver, _intersectionSegment.Direction);
		slide.y = 0f;
		AbstractCameraBounds.BoundsSegment cornerSegment = null;
		// If sliding along the edge would cross into the next or previous segment, the slide is
		// capped at that segment's nearest end point, so the camera stops at a corner instead of
		// leaving the shape.
		if (Vector3.Cross(slide, _intersectionSegment.Next.Direction).y > 0f)
		{
			cornerSegment = _intersectionSegment.Next;
		}
		else if (Vector3.Cross(slide, _intersectionSegment.Previous.Direction).y > 0f)
		{
			cornerSegment = _intersectionSegment.Previous;
		}
		if (cornerSegment != null)
		{
			float distanceA = Vector3.SqrMagnitude(cornerSegment.pointA - position);
			float distanceB = Vector3.SqrMagnitude(cornerSegment.pointB - position);
			Vector3 nearestEnd;
			if (distanceA < distanceB)
			{
				nearestEnd = cornerSegment.pointA;
			}
			else
			{
				nearestEnd = cornerSegment.pointB;
			}
			if (Vector3.Cross(cornerSegment.Direction, nearestEnd - (position + slide)).y > 0f)
			{
				slide = nearestEnd - position;
			}
		}
		slide.y = currentHeight;
		return slide;
	}

	// Returns the normalized Z component (from 0 to 1) of the camera position in the current zoom step.
	public float GetNormalizedZoomProgress()
	{
		Vector3 backward = base.transform.forward * -1f;
		Vector3 _hit = Vector3.zero;
		GetHit(base.transform.position, out _hit);
		Vector3 minZoomPosition = _hit + backward * minZoom;
		Vector3 maxZoomPosition = _hit + backward * maxZoom;
		Vector3 localMinZoomPosition = base.transform.InverseTransformPoint(minZoomPosition);
		float magnitude = (minZoomPosition - maxZoomPosition).magnitude;
		// Returns 0 at minZoom distance from the floor hit and 1 at maxZoom; values outside 0..1
		// mean the camera is beyond a limit. If the floor ray misses, the hit is the origin and
		// the result is off.
		return localMinZoomPosition.z / magnitude;
	}

	// Computes a Raycast based on the passed screen position.
	private bool GetHit(Vector2 screenPosition, out Vector3 _hit)
	{
		_hit = Vector3.zero;
		if (cameraTarget == null)
		{
			return false;
		}
		// Screen coordinates are scaled before raycasting so input positions map onto
		// cameraTarget's render size.
		Ray ray = cameraTarget.ScreenPointToRay(screenPosition * screenResolutionChangerMultiplier);
		RaycastHit hitInfo;
		if (!Physics.Raycast(ray, out hitInfo, RAYCAST_MAX_DISTANCE, layerMask))
		{
			return false;
		}
		_hit = hitInfo.point;
		return true;
	}

	// Computes a Raycast based on the passed world position.
	private bool GetHit(Vector3 worldPosition, out Vector3 _hit)
	{
		// Casts along the camera's own forward axis from a world point; unlike the screen overload
		// it doesn't need cameraTarget.
		Ray ray = new Ray(worldPosition, base.transform.forward);
		_hit = Vector3.zero;
		RaycastHit hitInfo;
		if (!Physics.Raycast(ray, out hitInfo, RAYCAST_MAX_DISTANCE, layerMask))
		{
			return false;
		}
		_hit = hitInfo.point;
		return true;
	}

	// Resets inertia tracking variables.
	private void ClearInertia()
	{
		currentIndex = 0;
		timeCounter = 0f;
		for (int i = 0; i < vectorsForInertia.Length; i++)
		{
			vectorsForInertia[i] = Vector3.zero;
		}
		inertiaTraslation = Vector3.zero;
	}

	#endregion
	#region Dimensional Methods

	// Retrieves the dimensions of a Camera in its near plane.
	private Rect NearPlaneDimensions(Camera cam, float _xReduction, float _yReduction)
	{
		Rect result = default(Rect);
		float nearClipPlane = cam.nearClipPlane;
		float halfFieldOfView = cam.fieldOfView * 0.5f;
		halfFieldOfView *= Mathf.Deg2Rad;
		float halfHeight = Mathf.Tan(halfFieldOfView) * nearClipPlane * _yReduction;
		// Width follows the pixel aspect ratio: a 1920x1080 view makes halfWidth 1.78 times
		// halfHeight before the x reduction.
		float halfWidth = halfHeight / cam.pixelHeight * cam.pixelWidth * _xReduction;
		result.xMin = -halfWidth;
		result.xMax = halfWidth;
		result.yMin = -halfHeight;
		result.yMax = halfHeight;
		return result;
	}

	#endregion
	static RTSCamera()
	{
		RAYCAST_MAX_DISTANCE = 100f;
		TIME_TO_CLEAR_INERTIA_IF_STATIONARY = 0.05f;
		ZOOM_OUTOFLIMITS_RECOVER_SPEED = 100f;
		INERTIA_MAGNITUDE_UMBRAL = 0.02f;
		MAX_ZOOM_DELTA = 6f;
		TIME_TO_READ_INERTIA = 0.1f;
	}
}
