/*
 * Turns a two-finger touch gesture into either a rotation speed or a scale factor and exposes both
 * as properties. Each frame, Update reads the touches. When both fingers slide the same way along
 * x, the gesture counts as rotating; otherwise a large enough change in the distance between them
 * counts as pinching. IsPinching and IsRotating tell which gesture is active. Lifting every finger
 * clears both flags, and Reset restores the starting scale and turns both gestures back on.
 */
using UnityEngine;

public partial class CameraScaleAndRotateModel : MonoBehaviour
{
    /// <summary>Squared finger movement in a frame that counts as full rotation speed.</summary>
    private const float MAX_DELTA_POSITION_SQR_MAGNITUDE = 400f;

    public float scaleFactorOnInit = 1f;
    public float pinchSpeed = 1f;
    public bool scaleEnabled = true;
    public bool rotationEnabled = true;

    /// <summary>
    /// Remembers that a two-finger gesture happened, so the flags are cleared once when all fingers
    /// lift. With one touch, or three or more, nothing changes and the flags persist.
    /// </summary>
    private bool twoFingers;
    private float pinchDistance;
    private float pinchDistanceDelta;


    
    public bool IsPinching { get; private set; }
    public bool IsRotating { get; private set; }
    public float RotationSpeed { get; private set; }
    public float ScaleFactor { get; private set; }

    public void Awake()
    {
        ScaleFactor = scaleFactorOnInit;
    }

    private void Update()
    {
        Vector2 previousPos0 = Vector2.zero;
        Vector2 previousPos1 = Vector2.zero;

        if (Input.touchCount == 0)
        {
            if(twoFingers)
            {
                twoFingers = false;
                IsPinching = false;
                // RotationSpeed is not cleared here. It is zeroed only by a pinch or by Reset.
                IsRotating = false;
            }
        }
        else if (Input.touchCount == 2)
        {
            twoFingers = true;
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            if (touchZero.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Moved)
            {
                pinchDistance = Vector2.Distance(touchZero.position, touchOne.position);
                // Distance one frame earlier, rebuilt by subtracting each finger's movement from
                // its current position.
                float previousDist = Vector2.Distance(touchZero.position - touchZero.deltaPosition, touchOne.position - touchOne.deltaPosition);
                pinchDistanceDelta = pinchDistance - previousDist;

                bool pinchrotateListenter = false;
                // Pinches under 8 pixels of distance change are ignored, which filters jitter
                // while the fingers are resting.
                if(Mathf.Abs(pinchDistanceDelta) >= 8f)
                {
                    pinchrotateListenter = true;
                }

                pinchDistanceDelta *= pinchSpeed;
                // Only growth is capped, so a pinch adds at most 1 to ScaleFactor per frame.
                // Shrinking is bounded only by the clamp in ScaleModel.
                if (pinchDistanceDelta > 100f)
                {
                    pinchDistanceDelta = 100f;
                }
                
               // Because previousPos0 and previousPos1 stay zero, these deltas are just the
               // negated finger movements. The test is true when both fingers move the same way
               // along x.
               Vector2 positionDelta0 = previousPos0 - touchZero.deltaPosition;
               Vector2 positionDelta1 = previousPos1 - touchOne.deltaPosition;
               if ((positionDelta0.x < 0f && positionDelta1.x < 0f) || (positionDelta0.x > 0f && positionDelta1.x > 0f))
               {
                   if (rotationEnabled)
                   {
                       RotateModel(touchZero);
                   }
                   IsRotating = true;
                   IsPinching = false;
               }
               else if (pinchrotateListenter)
               {
                    if (scaleEnabled)
                    {
                        ScaleModel(pinchDistanceDelta);
                    }
                    IsPinching = true;
                    IsRotating = false;
                    RotationSpeed = 0f;
               }
            }

        }

    }

    /// <summary>
    /// Speed scales with the square of the movement and takes its sign from the x direction. A
    /// movement of (10,10) gives 200/400 = 0.5. A movement of (30,0) gives 2.25, which is clamped
    /// to 1.
    /// </summary>
    public void RotateModel(Touch _touch)
    {
        RotationSpeed = _touch.deltaPosition.sqrMagnitude / MAX_DELTA_POSITION_SQR_MAGNITUDE;
        RotationSpeed *= Mathf.Sign(_touch.deltaPosition.x);
        RotationSpeed = Mathf.Clamp(RotationSpeed, -1f, 1f);
    }

    /// <summary>
    /// A 30-pixel pinch at pinchSpeed 1 adds 0.3. The result is clamped to the range 0 to 1, so the
    /// scale factor never goes negative or above 1.
    /// </summary>
    public void ScaleModel(float _ratio)
    {

        _ratio /= 100f;
        ScaleFactor += _ratio;
        ScaleFactor = Mathf.Clamp01(ScaleFactor);
    }

    public void ToggleScale(bool _toggle)
    {
        scaleEnabled = _toggle;
    }

    public void ToggleRotation(bool _toggle)
    {
        rotationEnabled = _toggle;
    }


    public void Reset()
    {
        ScaleFactor = scaleFactorOnInit;
        RotationSpeed = 0f;

        ToggleRotation(true);
        ToggleScale(true);
    }
}
