/*
 * Spins the object about a cached center in response to drags from an assigned button. The Btn
 * setter wires press and drag events: OnPress wakes the component, and OnDrag stores a scaled
 * delta that Update turns into speed, applies as a rotation about a downward axis, and then
 * clears. After release, the speed eases toward zero until it drops below a minimum. The Toggle
 * methods choose the center and CacheCenter computes it.
 */
using UnityEngine;

public partial class OrbitalObject : MonoBehaviour
{
    public DragButton Btn
    {
        set
        {
            // Detaches the old button first; OnDestroy relies on this by assigning null.
            if (_btn != null)
            {
                _btn.OnPointerPressEvent -= this.OnPress;
                _btn.OnDragEvent -= OnDrag;
            }

            _btn = value;

            if (_btn != null)
            {
                _btn.OnPointerPressEvent += this.OnPress;
                _btn.OnDragEvent += OnDrag;
            }
        }
    }

    private void OnDestroy()
    {
        Btn = null;
    }

    private void Update()
    {
        // Sleeps when idle; the next OnPress turns it back on.
        if (!canRotate && !autoRotation)
        {
            touchAxis = Vector2.zero;
            this.enabled = false;
            return;
        }

        // Reaching here without drag means auto rotation, so it spins at constant unit speed.
        if (!canRotate)
            currentSpeed = 1;

        if (isTouching)
        {
            holdTimer++;
            // Drag drives speed only after more than three held frames.
            if (CanRecord())
            {
                currentSpeed = reverseAxis ? touchAxis.x : -touchAxis.x;
            }
        }
        else if (!CanRecord() && canRotate)
        {
            // Eases toward zero; with lerpSpeed × deltaTime = 0.1, speed 1 becomes 0.9, then 0.81.
            currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * lerpSpeed);
            canRotate = Mathf.Abs(currentSpeed) > minSpeedAllowed;
        }

        transform.RotateAround(cachedCenter, Vector3.down, currentSpeed * rotationSpeed * Time.deltaTime);
        // Cleared so a delta is used once when no new drag event arrives.
        touchAxis = Vector2.zero;
    }

    private void OnAnimatorIK()
    {
        if (rotateCenter == ObjectRotatePivot.CENTER_OF_MASS)
        {
            cachedCenter = myAnimator.bodyPosition;
        }
    }

    private void OnPress(GameObject _source, bool _isPressing)
    {
        this.enabled = true;
        isTouching = _isPressing;
        if (isTouching)
            canRotate = true;
        else
            holdTimer = 0;
    }

    private void OnDrag(GameObject _source, Vector2 _delta)
    {
        // A 20-unit drag gives an axis of 1.
        touchAxis = _delta * 0.05f;
    }

    private bool CanRecord()
    {
        return holdTimer > 3;
    }

    public void ToggleRotateAroundPivot()
    {
        rotateCenter = ObjectRotatePivot.PIVOT;
        CacheCenter();
    }

    public void ToggleRotateAroundCenter()
    {
        rotateCenter = ObjectRotatePivot.BOUNDS;
        CacheCenter();
    }

    public void ToggleRotateArroundCenterOfMass()
    {
        myAnimator = GetComponent<Animator>();
        rotateCenter = ObjectRotatePivot.PIVOT;
        if (myAnimator != null && myAnimator.isHuman)
        {
            rotateCenter = ObjectRotatePivot.CENTER_OF_MASS;
        }

        CacheCenter();
    }

    private void CacheCenter()
    {
        switch (rotateCenter)
        {
            case ObjectRotatePivot.PIVOT:
                cachedCenter = transform.position;
                break;

            case ObjectRotatePivot.BOUNDS:
                cachedCenter = Vector3.zero;
                // Seeded with a zero-size box at the position, so that point is always enclosed;
                // particle renderers are skipped.
                var bounds = new Bounds(transform.position, Vector3.zero);
                var renders = gameObject.GetComponentsInChildren<Renderer>();
                for (var i = 0; i < renders.Length; i++)
                {
                    if (renders[i].GetType() == typeof(ParticleSystemRenderer))
                        continue;
                    bounds.Encapsulate(renders[i].bounds);
                }
                cachedCenter = bounds.center;
                break;

            case ObjectRotatePivot.CENTER_OF_MASS:
                // Starting value only; OnAnimatorIK replaces it with the body position.
                cachedCenter = transform.position;
                break;
            default:
                break;
        }
    }
}
