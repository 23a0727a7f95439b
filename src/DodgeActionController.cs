/*
 * Moves the executing fighter along a grid A* path toward a target hex as a dodge, one path node
 * at a time. InitializeAction caches the combat grid and converts the target position to a hex,
 * and StartExecutingAction computes the path and either ends at once or starts the move animation.
 * Each Update waits until the animator reports the movement state, then slides and turns the
 * fighter toward the current node and advances when close. Reaching each node bumps the replay
 * tick count, and passing the last node ends the action and snaps the fighter back onto its hex.
 */
using System;

using UnityEngine;

using Settworks.Hexagons;

public class DodgeActionController : ActionController
{
    /// <summary>
    /// Compared against a squared distance, so 0.1 means about 0.316 world units.
    /// </summary>
    private static readonly float DEFAULT_TARGET_UMBRAL;
    public float movementSpeed = 4f;
    private readonly int movementTagHash = Animator.StringToHash("Movement");
    /// <summary>
    /// Hashes the same "Movement" string as the tag hash, but it is matched against the
    /// transition's user name.
    /// </summary>
    private readonly int movementTransitionHash = Animator.StringToHash("Movement");
    private GFFGrid grid;
    private HexPathNode[] path;
    private int pathIndex;
    /// <summary>
    /// The last hex reached, which starts as the executer's own hex; it is the destination once the
    /// path is exhausted and the look target when there is no selected enemy.
    /// </summary>
    private HexCoord currentPoint;
    /// <summary>
    /// Blocks movement in Update until the animator enters or transitions into "Movement", or
    /// MovementStateReached is called.
    /// </summary>
    private bool waitingMoving;

    #region Variables and Properties

    /// <summary>
    /// Declared with new, so it hides any inherited member of the same name.
    /// </summary>
    public new Settworks.Hexagons.HexCoord TargetHextPoint { get; set; }

    /// <summary>
    /// Set to true only when a non-empty path was found.
    /// </summary>
    public bool DodgeValid { get; set; }

    #endregion

    static DodgeActionController()
    {
        DEFAULT_TARGET_UMBRAL = 0.1f;
    }

    #region Base Methods and Overrides

    public override void InitializeAction(ActionController.SerializableAction _serializable, int level, AbstractFighter _executer, AbstractFighter _target, UnityEngine.Vector3 _targetPosition = default(UnityEngine.Vector3))
    {
        base.InitializeAction(_serializable, level, _executer, _target, _targetPosition);

        grid = CombatManager.Instance.Grid;

        // Only an initial guess: StartExecutingAction replaces it with the path's last node or the
        // executer's hex.
        TargetHextPoint = Settworks.Hexagons.HexCoord.AtPosition(_targetPosition);
    }

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        currentPoint = Executer.GetPoint();
        path = grid.GetAStarPath(Executer, TargetHextPoint, Color.blue, 1);

        // If the action is not valid there will be no path, so the target hex falls back to
        // the executer's own hex.
        if (path == null || path.Length == 0)
        {
            TargetHextPoint = Executer.GetPoint();

            EndAction();
        }
        else
        {
            // Snaps the target to the hex the path actually reaches.
            TargetHextPoint = path[path.Length - 1].Location;

            pathIndex = 0;

            DodgeValid = true;

            waitingMoving = true;
            ToggleMove(true);
        }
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
        else
        {
            var animatorTransInfo = Executer.MyAnimator.GetAnimatorTransitionInfo(0);

            if (animatorTransInfo.userNameHash == movementTransitionHash)
            {
                waitingMoving = false;
            }
        }

        // Checked after the animator test above so that the same frame that clears the wait can
        // start moving.
        if (hasFinished || waitingMoving)
        {
            return;
        }

        Settworks.Hexagons.HexCoord sphere;

        // Grab the grid once.
        var grid = this.grid;

        // Once pathIndex passes the end, the fighter keeps homing on the last reached hex.
        if (PathEndsReached(pathIndex))
        {
            sphere = currentPoint;
        }
        else
        {
            sphere = path[pathIndex].Location;
        }

        var currentDestination = grid.GetPosition(sphere);

        var ownerPosition = Executer.MyTransform.position;

        var toDesiredPosition = currentDestination - ownerPosition;
        // Measured before this frame's step, so the arrival test below uses the distance from the
        // start of the frame.
        var sqrDistance = toDesiredPosition.sqrMagnitude;

        // At the default speed of 4 and a 0.02 s frame, the fighter advances at most 0.08 units.
        Executer.MyTransform.position = Vector3.MoveTowards(Executer.MyTransform.position, currentDestination, movementSpeed * Time.deltaTime);

        // Now the character is moving, so we want to deal with the character's rotation.
        var positionToLookAt = Vector3.zero;
        if (Executer.SelectedEnemy != null)
        {
            positionToLookAt = Executer.SelectedEnemy.MyTransform.position;
        }
        else
        {
            positionToLookAt = currentPoint.Position3D();
        }

        var lookRotation = Quaternion.LookRotation(positionToLookAt - ownerPosition);
        // Turns at most 400 degrees per second toward the enemy or the current hex.
        Executer.MyTransform.rotation = Quaternion.RotateTowards(Executer.MyTransform.rotation, lookRotation, Time.deltaTime * 400f);

        // We are currently traversing the path. When close enough, advance
        var distanceToTarget = DEFAULT_TARGET_UMBRAL;

        if (sqrDistance < distanceToTarget)
        {
            currentPoint = sphere;
            // For example, a three-node path advances through indices 0, 1 and 2; at 3
            // PathEndsReached is true and the action ends.
            pathIndex++;

            bool pathEnded = PathEndsReached(pathIndex);
            // Each reached node counts as one replay tick.
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);

            if (pathEnded)
            {
                EndAction();
            }
        }
    }

    protected override void Interrupt()
    {
        base.Interrupt();

        ToggleMove(false);
    }

    protected override void EndAction()
    {
        // Skips the toggle on repeated calls, so the snap and trigger reset happen once.
        if (!HasFinished())
        {
            ToggleMove(false);
        }

        base.EndAction();
    }

    #endregion

    #region Class-specific Methods

    private void ToggleMove(bool _toggle)
    {
        if (_toggle)
        {
            Executer.ToggleSnapToDesiredPosition(false, default(Vector3));
        }

        // The same trigger is fired when starting and when stopping; only stopping resets it
        // afterwards.
        Executer.MyAnimator.SetTrigger(triggerName);

        if (!_toggle)
        {
            // Snapping back to the current hex's position removes any leftover offset from
            // MoveTowards.
            Executer.ToggleSnapToDesiredPosition(true, Executer.GetPoint().Position3D());

            Executer.MyAnimator.ResetTrigger(triggerName);
        }
    }

    private bool PathEndsReached(int _index)
    {
        // Also true for an empty path, so no node is ever indexed.
        return _index >= path.Length || path.Length == 0;
    }

    /// <summary>
    /// External hook, for example an animation event, that ends the wait without relying on the tag
    /// or transition checks.
    /// </summary>
    public void MovementStateReached()
    {
        waitingMoving = false;
    }

    #endregion

    public override bool CanBeInterrupted()
    {
        return true;
    }
}
