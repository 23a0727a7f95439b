/*
 * Computes a combined camera offset each frame from two random motions, a continuous drift
 * ("noise") and a timed shake, and returns it from GetCurrentNoiseAndShake without moving any
 * transform itself. Update moves each motion toward a random target and draws a new target once
 * the old one is nearly reached. Shake, ChangeNoiseOptions and StopNoise only rewrite fields that
 * Update reads, so they take effect on later frames.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using DG.Tweening;

public class CameraNoiseAndShake : MonoBehaviour
{
    #pragma warning disable 649
	#region Inspector

	[Header("Auto References (if given)")]
	[SerializeField] private Camera mainCamera;

	[Header("Noise")]
	public Vector3 positionNoise;
	[SerializeField] private float noisePositionSpeed;
	[SerializeField] private AnimationCurve noisePositionCurve;
	[Header("Shake")]
	[SerializeField] private Vector3 originalTargetShake;
	[SerializeField] private bool useLocalSpace = false;
	[Header("TestShake")]
	[SerializeField] private float forceTestShake;
    [SerializeField] private float timeShakeTest;
	[SerializeField] private Vector3 shakePositionTest;

	#endregion

	#region CodeControlled

	private bool stopNoise = false;
    private Vector3 currentPositionNoise;
    private Vector3 targetNoise;
    private float shakeTime = 0;
    private float shakeSpeed = 0;
    private Vector3 currentShakePosition;
    private Vector3 targetShakePosition;
	private Vector3 noiseAndShakePosition;
	private float noisePostionSpeedModifier;

	#endregion

	#pragma warning restore 649

	[MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        #region Shake
        // shakeTime counts down; once it is spent this branch is skipped, but the Lerp below keeps
        // easing toward the last target, which by then is zero.
        if(shakeTime > 0 )
        {
            shakeTime -= Time.deltaTime;
            // In the last 0.075 s the offset returns to rest: speed becomes the inverse of the
            // time left, e.g. 0.05 s gives 20, and the 0.01 floor caps it at 100 when the
            // remainder reaches zero or goes negative.
            if(shakeTime < 0.075f)
            {
                shakeSpeed = 1 / Mathf.Max(0.01f, shakeTime);
				targetShakePosition = Vector2.zero;
            }
            else if((targetShakePosition - currentShakePosition).sqrMagnitude < 0.001f)
            {
                // A new target is drawn only when the offset is within about 0.03 units (0.001
                // squared) of the old one.
                targetShakePosition = UpdateCurrentTargetShake();
                if(useLocalSpace)
				{
					targetShakePosition = transform.TransformVector(targetShakePosition);
				}
            }
        }
        // The Lerp fraction is deltaTime times speed, e.g. speed 10 at 0.016 s closes 16% of the
        // gap per frame; fractions above 1 are clamped and snap to the target.
        currentShakePosition = Vector3.Lerp(currentShakePosition, targetShakePosition, Time.deltaTime * shakeSpeed);
        #endregion

        if((targetNoise - currentPositionNoise).sqrMagnitude < 0.001f)
        {
            targetNoise.x = Random.Range(-positionNoise.x, positionNoise.x);
            targetNoise.y = Random.Range(-positionNoise.y, positionNoise.y);
            targetNoise.z = Random.Range(-positionNoise.z, positionNoise.z);

            if (useLocalSpace)
            {
                targetNoise = transform.TransformVector(targetNoise);
            }
        }
        // The dot lies in -1..1 (0 when either vector is zero), so the curve scales speed by how
        // sharply the new target turns away from the current offset.
        float _dotResult = Vector3.Dot(targetNoise.normalized, currentPositionNoise.normalized);
        noisePostionSpeedModifier = noisePositionCurve.Evaluate(_dotResult);
        currentPositionNoise = Vector3.MoveTowards(currentPositionNoise, targetNoise, Time.deltaTime * (noisePositionSpeed * noisePostionSpeedModifier));

		noiseAndShakePosition = currentPositionNoise + currentShakePosition;

		if(Input.GetMouseButtonDown(1) && Application.isEditor)
		{
			Shake(timeShakeTest, forceTestShake, shakePositionTest);
		}
    }

	#region Functions
	#region Shake

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Vector3 UpdateCurrentTargetShake()
	{
		Vector3 _currentTargetPosition = Vector3.zero;
		_currentTargetPosition.x = Random.Range(-originalTargetShake.x, originalTargetShake.x);
		_currentTargetPosition.y = Random.Range(-originalTargetShake.y, originalTargetShake.y);
		_currentTargetPosition.z = Random.Range(-originalTargetShake.z, originalTargetShake.z);

		return _currentTargetPosition;
	}
	#endregion
	#region Noise

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Vector3 GetCurrentNoiseAndShake()
	{
		return noiseAndShakePosition;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeNoiseOptions(float _newSpeed, Vector3 _noiseOffset, bool _smoothChange)
    {
        if (_smoothChange)
        {
            // Both values tween over 5 seconds, and Update keeps drawing targets from the changing
            // range meanwhile.
            DOTween.To(()=> noisePositionSpeed, x=> noisePositionSpeed = x, _newSpeed, 5);
            DOTween.To(()=> positionNoise, x => positionNoise = x, _noiseOffset, 5);
        }
        else
        {
            positionNoise = _noiseOffset;
            noisePositionSpeed = _newSpeed;
        }
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StopNoise(bool _smooth)
    {
        if(_smooth)
        {
            // While these fade out over 0.2 s, Update's new targets also shrink, because the range
            // they are drawn from shrinks.
            DOTween.To(()=> currentPositionNoise, x => currentPositionNoise = x, Vector3.zero, 0.2f);
            DOTween.To(()=> positionNoise, x => positionNoise = x, Vector3.zero, 0.2f);
            DOTween.To(()=> targetNoise, x => targetNoise = x, Vector3.zero, 0.2f);
        }
        else
        {
            currentPositionNoise = Vector3.zero;
            positionNoise = Vector3.zero;
            targetNoise = Vector3.zero;
        }
    }
    #endregion
    #region Control
    
    [MethodImpl(MethodImplOptions.NoInlining)]
	public void Shake(float _time, float _force, Vector3 _movement)
    {
        // A call replaces any running shake; the current target stays until reached, so the new
        // amplitude applies from the next pick.
        shakeTime = _time;
        shakeSpeed = _force;
        originalTargetShake = _movement;
    }
#endregion
#endregion
}
