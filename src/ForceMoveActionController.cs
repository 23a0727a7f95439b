using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pushes the executer straight to TargetPosition, playing movement animations forwards or
/// backwards.
/// </summary>
public class ForceMoveActionController : ActionController
{
    private static readonly float DEFAULT_TARGET_UMBRAL;
    private static readonly float UMBRAL_TO_WALK_BACKWARDS;
    public float movementSpeed = 4f;
    public string animatorMoveBoolName = "move";
    public string movementAnimatorTag = "Movement";
    private int movementTagHash;
    private bool walkForwards = true;
    private bool waitingMoving;

    static ForceMoveActionController()
    {
        DEFAULT_TARGET_UMBRAL = 0.1f;
        // Targets closer than this distance may use the backwards walk.
        UMBRAL_TO_WALK_BACKWARDS = 4f;
    }


    public override void InitializeAction(ActionController.SerializableAction _serializable, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default(Vector3))
    {
        base.InitializeAction(_serializable, level, _executer, _target, _targetPosition);

        movementTagHash = Animator.StringToHash(movementAnimatorTag);
    }

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        var ownerForward = TargetPosition - Executer.MyTransform.position;

        // We know the direction and distance to the target position, so we can use those to
        // determine whether we should walk forwards or backwards as we move.
        var targetDistance = ownerForward.magnitude;
        if (targetDistance < UMBRAL_TO_WALK_BACKWARDS)
        {
            var dotProduct = Vector3.Dot(Executer.MyTransform.forward, ownerForward.normalized);
            if (dotProduct < 0)
            {
                // Only walk backwards when the target lies almost straight behind.
                if (1f - Mathf.Abs(dotProduct) < 0.3f)
                {
                    walkForwards = false;
                }
            }
        }

        waitingMoving = true;
        ToggleMove(true);
    }

    protected override void Update()
    {
        base.Update();

        if (HasFinished())
        {
            return;
        }

        var animatorState = Executer.MyAnimator.GetCurrentAnimatorStateInfo(0);
        if (animatorState.tagHash == movementTagHash)
        {
            waitingMoving = false;
        }

        if (hasFinished || waitingMoving)
        {
            return;
        }

        var ownerPosition = Executer.MyTransform.position;
        var toDesiredPosition = TargetPosition - ownerPosition;
        var sqrDistance = toDesiredPosition.sqrMagnitude;

        // If the skill is not working in the direction that the character is facing, we
        // consider it to be a backwards action, so we set the animator's 'movementForward'
        // to play the animations backwards.
        float movementFactor = walkForwards ? 1f : -1f;
        // Damped over 0.3 seconds so the animator blends between forward and backward playback.
        Executer.MyAnimator.SetFloat("movementForward", movementFactor, 0.3f, Time.deltaTime);

        Executer.MyTransform.position = Vector3.MoveTowards(Executer.MyTransform.position, TargetPosition, movementSpeed * Time.deltaTime);

        // When walking backwards the look direction is flipped so the unit faces away from its
        // movement.
        var lookRotation = Quaternion.LookRotation(toDesiredPosition * movementFactor);
        Executer.MyTransform.rotation = Quaternion.Lerp(Executer.MyTransform.rotation, lookRotation, Time.deltaTime * 20f);

        var distanceToTarget = DEFAULT_TARGET_UMBRAL;

        // End when we've reached the target position, and let inheritors finish their
        // specific behaviour.
        if (sqrDistance < distanceToTarget)
        {
            EndAction();
        }
    }

	protected override void Interrupt()
	{
        base.Interrupt();

		ToggleMove (false);
	}

    protected override void EndAction()
    {
		// Animation is stopped on every call, while the base end runs only once.
		ToggleMove (false);

        if (!HasFinished())
        {
            base.EndAction();
        }
    }

    private void ToggleMove(bool _toggle)
    {
        Executer.MyAnimator.SetBool(animatorMoveBoolName, _toggle);
        if (_toggle)
        {
            Executer.MyAnimator.SetInteger(animationSelectorParameter, 0);
        }
        else
        {
            // Parameters are damped to zero rather than set, so the run animation blends out.
            Executer.MyAnimator.SetFloat("movementForward", 0f, 0.3f, Time.deltaTime);
            Executer.MyAnimator.SetFloat("movementSide", 0f, 0.3f, Time.deltaTime);
        }
    }

	public void MovementStateReached()
	{
		waitingMoving = false;
    }
}
