/*
 * Moves a fighter in one animated pass from its hex to a target hex, turning it half around on the
 * way, and can knock the target to the ground. InitializeAction fixes the destination and both
 * rotations. StartExecutingAction records the start hex, starts the move animation, hooks hit
 * callbacks and charges movement points. Update waits for the animator to enter movement, then
 * drives position and rotation along a curve until EndAction or Interrupt snaps the fighter onto
 * the final hex through ToggleMove(false). An attack received during the move interrupts it.
 */
using System;
using UnityEngine;
using Settworks.Hexagons;

public class MoveThroughActionController : ActionController
{
    public AbstractFighter.AnimationSelectionParameters moveThroughSelectorValue = AbstractFighter.AnimationSelectionParameters.HIT_MOVE_THROUGH;
    public string animatorMoveBoolName = "move";
    public float totalTime = 1f;
    public AnimationCurve traslationCurve = new AnimationCurve();
    public bool withHit;
    /// <summary>
    /// Both hashes are of "Movement": this one is matched against the current state's tag, the next
    /// against the transition's user name.
    /// </summary>
    private readonly int movementTagHash = Animator.StringToHash("Movement");
    private readonly int movementTransitionHash = Animator.StringToHash("Movement");
    private HexCoord currentPoint;
    private HexCoord originalPoint;
    private HexCoord previousPoint;
    private HexCoord originalExecuterPoint;
    private Quaternion originalRotation;
    private Quaternion targetRotation;
    /// <summary>
    /// Normalized progress: each frame adds deltaTime / totalTime, so it reaches 1 after totalTime
    /// seconds.
    /// </summary>
    private float timeCounter;
    private bool enemyHitGround;
    private bool waitingMoving;

    public HexCoord TargetHextPoint { get; set; }
    public bool EnoughtMovementPoints { get; private set; }
    public bool ThereIsPath { get; private set; }

    public override void InitializeAction(SerializableAction _serializable, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default(Vector3))
    {
        base.InitializeAction(_serializable, level, _executer, _target, _targetPosition);

        TargetHextPoint = HexCoord.AtPosition(_targetPosition);
        Executer.FighterMovementRotation.LookAtPoint(_target.MyTransform.position, true);

        originalRotation = Executer.MyTransform.rotation;
        // The end rotation is the starting facing turned 180 degrees about the up axis, so the
        // fighter finishes turned half around.
        targetRotation = Executer.MyTransform.rotation * Quaternion.AngleAxis(180f, Vector3.up);
    }

    //Start executing subaction
    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);
        Executer.OnAttackReceived += Executer_OnAttackReceived;

        // All four points start at the executor's hex; originalExecuterPoint is later compared in
        // CanBeInterrupted to tell whether the fighter has left it.
        currentPoint = Executer.GetPoint();
        originalPoint = currentPoint;
        previousPoint = currentPoint;
        originalExecuterPoint = currentPoint;

        waitingMoving = true;
        ToggleMove(true);

        Executer.AvoidTraps = true;
        // With withHit, the executor's hit event blocks fx and grounds the target, and the
        // target's hit-ground event sets enemyHitGround, which makes CanBeInterrupted return true.
        bool hit = withHit;
        if (hit)
        {
            Executer.GetComponent<AnimationNotifier>().RegistreHitCallback(() =>
            {
                // Unity's null comparison is true for a destroyed component, so a callback firing
                // after this one is destroyed does nothing.
                if (this != null)
                {
                    Executer.Fx.OnHitBlocked(true);
                    Target.ChangeStatusToGround();
                }
            });
            Target.GetComponent<AnimationNotifier>().RegistreHitGroundCallback(() =>
            {
                if (this != null)
                {
                    enemyHitGround = true;
                    Target.Fx.OnFallOrJump(false);
                }
            });
        }

        // A fixed cost of 3 movement points is charged once, when execution starts.
        Executer.ModifyConsumableStatPoints(StatType.MOVEMENT_POINTS, -3);
    }

    protected override void Update()
    {
        base.Update();

        if (HasFinished())
        {
            return;
        }
        AnimatorStateInfo currentStateInfo = Executer.MyAnimator.GetCurrentAnimatorStateInfo(0);
        // Travel starts only once layer 0 is in a Movement-tagged state or a Movement-named
        // transition; until then waitingMoving keeps the fighter in place. MovementStateReached
        // clears the same flag from outside.
        if (currentStateInfo.tagHash == movementTagHash)
        {
            waitingMoving = false;
        }
        else
        {
            AnimatorTransitionInfo transitionInfo = Executer.MyAnimator.GetAnimatorTransitionInfo(0);
            if (transitionInfo.userNameHash == movementTransitionHash)
            {
                waitingMoving = false;
            }
        }
        if (waitingMoving)
        {
            return;
        }

        //Move
        timeCounter += Time.deltaTime / totalTime;
        // One curve value drives both position and rotation, so the turn keeps pace with the
        // travel.
        float lerpValue = traslationCurve.Evaluate(timeCounter);

        Executer.MyTransform.position = Vector3.Lerp(originalPoint.Position3D(), TargetHextPoint.Position3D(), lerpValue);
        Executer.MyTransform.rotation = Quaternion.Lerp(originalRotation, targetRotation, lerpValue);
        currentPoint = Executer.GetPoint();

        // A replay tick is added each time the fighter crosses into a new hex, not each frame.
        if (currentPoint != previousPoint)
        {
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            previousPoint = currentPoint;
        }

        // Ends when elapsed seconds come within 0.2 of totalTime; with totalTime 1 that is
        // timeCounter 0.8, and the rest of the path is covered by the snap in ToggleMove(false).
        if (timeCounter * totalTime >= totalTime - 0.2f)
        {
            EndAction();
        }
    }

    protected override void Interrupt()
    {
        Executer.AnimationNotifier.RemoveHitCallbacks();
        Target.AnimationNotifier.RemoveHitGroundCallbacks();
        // If the hex under the fighter can hold it, the move stops there; otherwise it plays
        // DodgeBack and goes back to the start hex.
        HexCoord position = Executer.GetPoint();
        GFFGridCell gridCell = CombatManager.Instance.Grid.GetCell(position);
        if (gridCell.IsAccessible(Executer))
        {
            TargetHextPoint = position;
        }
        else
        {
            Executer.MyAnimator.Play("DodgeBack");
            TargetHextPoint = originalPoint;
        }

        ToggleMove(false);
        base.Interrupt();
    }

    //End executing subaction
    protected override void EndAction()
    {
        // Unsubscribing and snapping happen only on the first end; AvoidTraps is reset on every
        // call.
        if (!HasFinished())
        {
            Executer.OnAttackReceived -= Executer_OnAttackReceived;
            ToggleMove(false);
        }
        Executer.AvoidTraps = false;
        base.EndAction();
    }

    private void ToggleMove(bool _toggle)
    {
        Executer.MyAnimator.SetBool(animatorMoveBoolName, _toggle);

        if (_toggle)
        {
            Executer.MyAnimator.SetInteger(animationSelectorParameter, (int)moveThroughSelectorValue);
        }
        else
        {
            // Places the fighter exactly on TargetHextPoint, so that point must be set before this
            // call, as Interrupt does.
            Executer.MyTransform.position = TargetHextPoint.Position3D();
            Executer.FighterMovementRotation.LookAtPoint(Target.MyTransform.position, true);
        }
    }

    public void MovementStateReached()
    {
        waitingMoving = false;
    }

    public override bool CanBeInterrupted()
    {
        // Interruptible while still on the start hex or after the target has hit the ground.
        return originalExecuterPoint == Executer.GetPoint() || enemyHitGround;
    }

    void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        Interrupt();
    }
}
