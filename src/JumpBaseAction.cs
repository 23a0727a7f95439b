/*
 * Moves a fighter by a jump from its cell to a landing hex chosen near a target, driven by
 * animation events, and can end the move with a hit. StartExecutingAction picks and reserves the
 * landing cell through GetValidAttackPosition, subscribes to damage, death and skill tick events,
 * and starts the animation. Once the animation signals movement start, Update interpolates the
 * position over the measured movement window and advances the replay tick count whenever the
 * sampled hex changes. EndAction removes the subscriptions and releases the reservation.
 * GetValidAttackPosition also stores originalPosition, the start of the interpolation, so it has
 * to run before movement begins.
 */
using UnityEngine;
using System.Collections;
using System;
using Settworks.Hexagons;
using System.Collections.Generic;

public partial class JumpBaseAction : ActionController
{
    /// <summary>
    /// When true, the action stays open after landing until the animation hit event calls
    /// HitAction; when false, Update ends the action on landing.
    /// </summary>
    public bool endsWithAttack;
    /// <summary>
    /// Picks the fallback when the target cell cannot be landed on: the neighbour nearest the
    /// executer (false) or the neighbour next to the most enemies (true).
    /// </summary>
    public bool isAreaAttack;
    [SerializeField] protected bool m_avoidRotation;
    /// <summary>
    /// Hex distance below which the fighter does not move and the action resolves on its current
    /// cell; with the default 1, only a distance of zero stays put.
    /// </summary>
    public int minDistanceForDisplacement = 1;
    protected HexCoord validTargetPoint;
    protected GFFGridCell validTargetCell;
    protected HexCoord previousPoint;
    /// <summary>
    /// Sideways offset, perpendicular to the jump direction, added when sampling the executer's hex
    /// during movement, so a path along a cell border resolves to one side.
    /// </summary>
    protected Vector3 offsetToAvoidIndeterministicBehaviour;
    /// <summary>
    /// World position when GetValidAttackPosition last ran; start point of the jump interpolation.
    /// </summary>
    protected Vector3 originalPosition;
    protected AbstractFighter enemyToLookAt;
    /// <summary>
    /// Seconds between MovementStartEvent and MovementEndEvent in the current animation state;
    /// divisor of the per-frame progress.
    /// </summary>
    protected float movementTime;
    /// <summary>
    /// Interpolation parameter from originalPosition to the landing hex; it stops growing once it
    /// reaches 1.
    /// </summary>
    protected float timeCounter;
    /// <summary>
    /// Set when the movement start event fires and the landing hex is far enough away; Update moves
    /// the executer only while it is true, and CanBeInterrupted refuses while it is.
    /// </summary>
    protected bool goToCord;
    /// <summary>
    /// Latches once the animator curve turns positive, so a later drop to zero or below can be read
    /// as the end of the movement.
    /// </summary>
    protected bool speedModifierPositive;

    /// <summary>
    /// Multiplier on Time.deltaTime for the in-air rotation lerp; at 60 fps the blend factor is
    /// about 0.67 per frame, and Quaternion.Lerp clamps anything above 1.
    /// </summary>
    private static readonly float IN_AIR_ROTATION_SPEED = 40f;

    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);

        bool validPositionExist;
        validTargetPoint = GetValidAttackPosition(Executer, Target, TargetPosition, out validPositionExist);
        // No landing cell: the action ends before anything is reserved or subscribed.
        if (!validPositionExist)
        {
            EndAction();
            return;
        }
        // The target becomes the landing hex center, so movement and rotation aim at the cell.
        TargetPosition = validTargetPoint.Position3D();
        GFFGrid grid = CombatManager.Instance.Grid;
        validTargetCell = grid.GetCell(validTargetPoint);
        // EndAction releases this reservation.
        validTargetCell.Reserve(Executer);
        // Example: a jump along +Z crossed with up gives -X, so the offset is 1.1 units to the
        // side.
        offsetToAvoidIndeterministicBehaviour = Vector3.Cross((TargetPosition - Executer.transform.position).normalized, Vector3.up) * 1.1f;

        if (endsWithAttack)
            WaitForHit();

        int distance = HexCoord.Distance(Executer.GetPoint(), validTargetPoint);
        // Snapping is turned off only when the fighter will leave its cell, so Update can move the
        // transform freely; EndAction turns it back on.
        if (distance > 0)
        {
            Executer.ToggleSnapToDesiredPosition(false, Vector3.zero);
        }

        // The action ends on death, or on a hit taken while not airborne; EndAction removes both
        // handlers.
        Executer.OnAttackReceived += Executer_OnAttackReceived;
        Executer.MyLifeModule.OnKill += Executer_MyLifeModule_OnKill;
        previousPoint = Executer.GetPoint();

        enemyToLookAt = Target;

        // Start animation notifier tick count capture system
        AnimationNotifier notifier = Executer.GetComponent<AnimationNotifier>();
        notifier.OnSkillTickIncrease += AnimationNotifier_OnSkillTickIncrease;

        // EndAction resets this even when the action has already finished.
        Executer.AvoidTraps = true;

        StartJumpAttack();
    }

    protected void StartJumpAttack()
    {
        PlayActionAnim(false);

        AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier>();
        animationNotifier.RegisterMovementStartCallback(() =>
        {
            // Measured when movement starts, so the duration matches the animation state actually
            // playing.
            float jumpTimeToDisplace = animationNotifier.MeasureTimeBetweenTwoEventsInCurrentState("MovementStartEvent", "MovementEndEvent");
            // Checked again against the current hex; at or above minDistanceForDisplacement,
            // Update starts moving the executer.
            goToCord = HexCoord.Distance(Executer.GetPoint(), validTargetPoint) >= minDistanceForDisplacement;

            movementTime = jumpTimeToDisplace;
        });
    }

    private void AnimationNotifier_OnSkillTickIncrease()
    {
        CombatManager.Instance.ReplayManager.IncrementTickCount(null);
    }

    private void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        // A hit taken while airborne is ignored; otherwise pending hit callbacks are dropped so
        // HitAction cannot run after the action ends.
        if (CanBeInterrupted())
        {
            Executer.GetComponent<AnimationNotifier>().RemoveSkillHitCallbacks();
            EndAction();
        }
    }

    private void Executer_MyLifeModule_OnKill(GameObject _who)
    {
        EndAction();
    }

    protected void WaitForHit()
    {
        AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier>();

        animationNotifier.RegistreSkillHitCallback(delegate
        {
            // The animation can fire this later; it returns if this object compares equal to null
            // by then.
            if (this == null)
                    return;
            HitAction();
        });
    }

    /// <summary>
    /// The base version only counts the attack and ends the action; subclasses override it to apply
    /// effects.
    /// </summary>
    protected virtual void HitAction()
    {
        Executer.MyCombatStatistics.attacksDone++;

        EndAction();
    }

    protected override void EndAction()
    {
        // Cleanup runs once; a second call skips unsubscribing and releasing the reservation but
        // still clears AvoidTraps and calls the base.
        if (!HasFinished())
        {
            Executer.OnAttackReceived -= Executer_OnAttackReceived;
            Executer.MyLifeModule.OnKill -= Executer_MyLifeModule_OnKill;

            if (validTargetCell != null)
            {
                validTargetCell.CancelReserve(Executer);
            }

            // Snapping comes back on at the center of the hex the executer now stands on.
            Executer.ToggleSnapToDesiredPosition(true, Executer.GetPoint().Position3D());

            AnimationNotifier notifier = Executer.GetComponent<AnimationNotifier>();
            notifier.OnSkillTickIncrease -= AnimationNotifier_OnSkillTickIncrease;
        }
        Executer.AvoidTraps = false;

        base.EndAction();
    }

    protected override void Update()
    {
        base.Update();

        if (goToCord && !HasFinished())
        {
            Vector3 targetPosition = validTargetPoint.Position3D();
            Vector3 newLookDirection = Vector3.zero;

            if (enemyToLookAt == null)
                newLookDirection = targetPosition - Executer.transform.position;
            else
                newLookDirection = enemyToLookAt.transform.position - Executer.transform.position;


            // Flattened so the fighter turns only around the vertical axis; a zero vector is
            // skipped because LookRotation needs a direction.
            newLookDirection.y = 0;

            // Some units deliberately avoid rotation during attack, so they won't look to the enemy
            if (!m_avoidRotation && newLookDirection != Vector3.zero)
            {
                Executer.transform.rotation = Quaternion.Lerp(
                    Executer.transform.rotation, Quaternion.LookRotation(newLookDirection),
                    Time.deltaTime * IN_AIR_ROTATION_SPEED
                );
            }

            // The animator curve scales progress speed; at zero or below, the interpolation does
            // not advance.
            float modifier = Executer.MyAnimator.GetFloat("movementCurveControlled");
            if (modifier > 0 && !speedModifierPositive)
            {
                speedModifierPositive = true;
            }

            // The position uses timeCounter from before this frame's increment. Example:
            // movementTime 0.5 s, deltaTime 0.02 s and modifier 1 add 0.04 per frame, reaching 1
            // after 25 frames.
            Vector3 lerpedPosition = Vector3.Lerp(originalPosition, targetPosition, timeCounter);

            if (timeCounter < 1f)
                timeCounter += Time.deltaTime / movementTime * modifier;

            Vector3 newPosition = Executer.MyTransform.position - targetPosition;

            float distance = newPosition.magnitude;
            // Landing happens within 0.25 units of the hex center, or when the curve falls to zero
            // or below after having been positive.
            if (distance < 0.25f || (speedModifierPositive && modifier <= 0))
            {
                Executer.MyTransform.position = targetPosition;
                goToCord = false;
                // Some units deliberately avoid rotation during attack, so they won't look to the enemy
                if (!m_avoidRotation)
                {
                    if (enemyToLookAt != null)
                    {
                        // Rotate always to the enemy
                        Executer.GetComponent<FighterRotationMovement>().FixRotation(Target.transform.position - Executer.transform.position);
                    }
                    else
                    {
                        Executer.GetComponent<FighterRotationMovement>().FixRotation(newLookDirection);
                    }
                }

                // With endsWithAttack set, the action stays open until the hit callback runs.
                if (!endsWithAttack)
                {
                    Executer.MyTransform.position = targetPosition;
                    EndAction();
                }
            }
            else
            {
                // Move from current position to target position during whole animation
                Executer.MyTransform.position = lerpedPosition;

                // Each time the offset-sampled hex changes, the replay tick count advances once
                // and the new hex is remembered.
                HexCoord point = Executer.GetPoint(offsetToAvoidIndeterministicBehaviour);
                if (point != previousPoint)
                {
                    CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                    previousPoint = point;
                }
            }
        }
    }
    
    public override string DoErrorsCheckBeforeApply()
    {
        // Returns null when a landing position exists, else the localized no-space message; it
        // also overwrites validTargetPoint and originalPosition.
        string error = null;

        bool validPositionExist = false;
        validTargetPoint = GetValidAttackPosition(Executer, Target, TargetPosition, out validPositionExist);
        if (!validPositionExist)
        {
            error = RebornLocalization.Get("NO_SPACE_TO_JUMP_ERROR");
        }

        return error;
    }

    protected virtual HexCoord GetValidAttackPosition(AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition, out bool _validPositionExist)
    {
        GFFGrid grid = CombatManager.Instance.Grid;
        // The landing hex is the target cell itself when it is inside the grid, accessible,
        // CanStay and not a trap; otherwise a neighbour of it is searched.
        HexCoord TargetPoint = HexCoord.AtPosition(_targetPosition);
        HexCoord validTargetPoint = TargetPoint;
        
        HexCoord currentPoint = _executer.GetPoint();
        float distance = HexCoord.Distance(currentPoint, TargetPoint);
        // Recorded here so the jump interpolation starts from the executer's position at check
        // time.
        originalPosition = _executer.MyTransform.position;
        // Example: with minDistanceForDisplacement 2 and a target one hex away, the else branch
        // runs, so the fighter stays on its own cell and the result is still valid.
        if (distance > 0 && distance >= minDistanceForDisplacement)
        {
            bool canAttack = false;
            // Accessibility is asked with null here, while the neighbour searches pass the
            // executer.
            if(grid.IsInsideGrid(TargetPoint) && grid.GetCell(TargetPoint).IsAccessible(null) && grid.GetCell(TargetPoint).CanStay)
            {
                canAttack = !grid.GetCell(TargetPoint).IsATrap();
            }
            
            IEnumerable<HexCoord> neighbours = TargetPoint.Neighbors(0);

            if (canAttack)
            {
                validTargetPoint = TargetPoint;
                _validPositionExist = true;
            }
            else
            {
                // If no neighbour qualifies, _validPositionExist stays false and the unusable
                // target point is returned.
                if (!isAreaAttack)
                {
                    HexCoord newPoint;
                    SearchNearestValidPosition(out newPoint, out _validPositionExist, _executer, neighbours);
                    if (_validPositionExist) validTargetPoint = newPoint;
                }
                else
                {
                    HexCoord newPoint;
                    SearchValidPositionWithMoreEnemies(out newPoint, out _validPositionExist, _executer, neighbours);
                    if (_validPositionExist) validTargetPoint = newPoint;
                }
            }
        }
        else
        {
            validTargetPoint = currentPoint;
            _validPositionExist = true;
        }
        return validTargetPoint;
    }

    public void SearchNearestValidPosition(out HexCoord _validPosition, out bool _validPositionExist, AbstractFighter _executer, IEnumerable<HexCoord> _neighbours)
    {
        GFFGrid grid = CombatManager.Instance.Grid;
        
        // Keeps the neighbour with the smallest hex distance to the executer; on ties the first in
        // enumeration order wins because the comparison is strict.
        int distance = int.MaxValue;
        _validPosition = default(HexCoord);
        _validPositionExist = false;

        foreach (var item in _neighbours)
        {
            if (!grid.IsInsideGrid(item))
            {
                continue;
            }

            GFFGridCell cell = grid.GetCell(item);
            if (!(cell.IsAccessible(_executer) && cell.CanStay && !cell.IsATrap()))
            {
                continue;
            }
            
            int newDistance = HexCoord.Distance(_executer.GetPoint(), item);
            if (newDistance < distance)
            {
                distance = newDistance;
                _validPosition = item;
            }
        }

        // Any neighbour that passes the filters brings distance below int.MaxValue, so this
        // reports whether one was found.
        if (distance == int.MaxValue)
        {
            _validPositionExist = false;
        }
        else
        {
            _validPositionExist = true;
        }
    }
    
    public void SearchValidPositionWithMoreEnemies(out HexCoord _validPosition, out bool _validPositionExist, AbstractFighter _executer, IEnumerable<HexCoord> _neighbours)
    {
        // Opponents of the executer's side; with exactly one, the nearest-neighbour rule is used
        // instead.
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
        if (enemies.Length == 1)
        {
            SearchNearestValidPosition(out _validPosition, out _validPositionExist, _executer, _neighbours);
            return;
        }

        GFFGrid grid = CombatManager.Instance.Grid;
        
        // Starting at int.MinValue makes the first valid neighbour a candidate even when no enemy
        // is next to it, so a result exists whenever any neighbour passes the filters.
        int maxEnemies = int.MinValue;
        _validPosition = default(HexCoord);
        _validPositionExist = false;
        List<HexCoord> candidatePositions = new List<HexCoord>();

        foreach (var item in _neighbours)
        {
            if (!grid.IsInsideGrid(item))
            {
                continue;
            }

            GFFGridCell cell = grid.GetCell(item);
            if (!(cell.IsAccessible(_executer) && cell.CanStay && !cell.IsATrap()))
            {
                continue;
            }

            int currentEnemiesInLookingRange = 0;
            foreach (var enemy in enemies)
            {
                // Only enemies exactly one hex from the candidate count.
                int newDistance = HexCoord.Distance(item, enemy.GetPoint());
                if (newDistance == 1)
                {
                    currentEnemiesInLookingRange++;
                }
            }
            
            if (currentEnemiesInLookingRange > maxEnemies)
            {
                candidatePositions.Clear();
                maxEnemies = currentEnemiesInLookingRange;
                candidatePositions.Add(item);
                _validPositionExist = true;
            }
            else if (currentEnemiesInLookingRange == maxEnemies)
            {
                candidatePositions.Add(item);
            }
        }

        // Among cells tied for the most adjacent enemies, the one nearest the executer wins.
        // Example: A has 2 enemies at distance 3, B has 2 at distance 2, C has 1; B is chosen.
        int distance = int.MaxValue;
        for (int i = 0; i < candidatePositions.Count; i++)
        {
            HexCoord candidateItem = candidatePositions[i];
            int newDistance = HexCoord.Distance(Executer.GetPoint(), candidateItem);
            if (newDistance < distance)
            {
                distance = newDistance;
                _validPosition = candidateItem;
            }
        }
    }
    
    public override bool CanBeInterrupted()
    {
        // Interruptible only when the fighter is not moving through the air.
        return (!goToCord);
    }
}
