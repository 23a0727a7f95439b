/*
 * Moves a fighter along a straight hex line to a chosen cell as a combat action, optionally
 * stopping next to an enemy. StartExecutingAction uses GetValidAttackPosition to pick and reserve
 * a destination. StartDashAttack then plays the animation and, at the animation's movement-start
 * event, decides whether to move. Update lerps the fighter each frame along an animator curve, and
 * a second phase started by ReturnToPosition lerps from wherever the fighter is back to the
 * destination cell. EndAction removes the event subscriptions and the reservation; hits, death or
 * a kill end the action early, and cell changes and skill ticks advance the replay tick count.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Settworks.Hexagons;


public class DashAction : ActionController
{
    /// <summary>
    /// Passed as the first argument of CombatRandom.Range when one destination is picked from
    /// several candidates.
    /// </summary>
    private static readonly string SEED_ID = "DashAction";
    /// <summary>
    /// Only one of three conditions in CanBeInterrupted; an active move or return also refuses
    /// interruption.
    /// </summary>
    public bool CanInterrupted = true;
    public bool requireEnemyTarget;
    public bool returnToPosition;
    public bool endActionWhenReturnToPosition;
    /// <summary>
    /// Compared at movement start with the integer hex distance to the destination; a closer
    /// destination leaves goToCord false, so the fighter animates without moving.
    /// </summary>
    public float minDistanceForDisplacement;
    /// <summary>
    /// Overwritten at movement start with the measured time between the animation's
    /// MovementStartEvent and MovementEndEvent.
    /// </summary>
    public float movementTime = 0.5f;
    /// <summary>
    /// When false, any fighter found by the opposing-side lookup blocks the dash; when true, only
    /// those whose PUSH_MULTIPLIER stat is exactly 0 do.
    /// </summary>
    public bool goThroughEnemies;
    protected HexCoord validTargetPoint;
    protected GFFGridCell validTargetCell;
    /// <summary>
    /// Last cell seen by Update's cell-change check; each change adds one replay tick.
    /// </summary>
    protected HexCoord previousPoint;
    /// <summary>
    /// Added only when Update samples the executer's current cell, shifting the sample sideways
    /// from the dash line.
    /// </summary>
    protected Vector3 offsetToAvoidIndeterministicBehaviour;
    protected Vector3 originalPosition;
    /// <summary>
    /// Start of the return lerp, captured by ReturnToPosition.
    /// </summary>
    protected Vector3 originalHitPosition;
    protected Transform enemyToLookAt;
    /// <summary>
    /// True from the movement-start event (when far enough) until arrival; while set, Update drives
    /// the position and interruption is refused.
    /// </summary>
    protected bool goToCord;
    /// <summary>
    /// Set by the LookAtPoint callback; without an enemy requirement, Update does nothing until
    /// this is true.
    /// </summary>
    protected bool preRotated;
    protected bool returnToPositionCompleted;


    /// <summary>
    /// Multiplied by Time.deltaTime as the Quaternion.Lerp factor; at 60 frames per second that is
    /// about 0.67 per frame.
    /// </summary>
    protected static readonly float IN_AIR_ROTATION_SPEED = 40.0f;
	
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);

		bool validPositionExist = false;
		
		AbstractFighter validTarget = null;
		
		// The returned cell is the dash destination, and validTarget is the fighter to face.
		validTargetPoint = GetValidAttackPosition(Executer, Target, TargetPosition, out validPositionExist, out validTarget);

		// Taken before any movement; this stays the fixed start of every outbound lerp in Update.
		originalPosition = Executer.GetPoint().Position3D();

		// No candidate cell, so the action ends before any reservation or subscription is made.
		if(!validPositionExist)
		{
			EndAction();

			return;
		}

		if(requireEnemyTarget && validTarget == null)
		{
			return;
		}

		// Replaces the requested target with the one the search settled on, which may be an enemy
		// found blocking the line.
		Target = validTarget;

		GFFGrid grid = CombatManager.Instance.Grid;
		
		validTargetCell = grid.GetCell(validTargetPoint);

		validTargetCell.Reserve(Executer);

		// Cross with up gives a horizontal sideways vector: dashing along +Z yields (-1.1, 0, 0).
		// A zero direction gives a zero offset.
		offsetToAvoidIndeterministicBehaviour = Vector3.Cross((TargetPosition - Executer.transform.position).normalized, Vector3.up) * 1.1f;

        int distance = HexCoord.Distance(Executer.GetPoint(), validTargetPoint);

		// Snapping is turned off only when the fighter actually leaves its cell; EndAction turns
		// it back on with a position.
		if(distance > 0)
		{
			Executer.ToggleSnapToDesiredPosition(false, default(Vector3));
		}
		
		// These handlers are removed in EndAction; a hit or a kill ends the dash early.
		Executer.OnAttackReceived += Executer_OnAttackReceived;

		Executer.MyLifeModule.OnKill += Executer_MyLifeModule_OnKill;
        
        // Baseline for Update's cell-change check, sampled here without the sideways offset.
        previousPoint = Executer.GetPoint();

        if (Target != null)
        {
            enemyToLookAt = Target.transform;
        }

		AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier> ();

		animationNotifier.OnSkillTickIncrease += AnimationNotifier_OnSkillTickIncrease;

		StartDashAttack();
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected override void EndAction()
	{
		// A hit, a kill, death and the end of a return can all call EndAction; cleanup is skipped
		// once HasFinished reports true.
		if(!HasFinished())
		{
			Executer.OnAttackReceived -= Executer_OnAttackReceived;
			
			Executer.MyLifeModule.OnKill -= Executer_MyLifeModule_OnKill;

			if(validTargetCell != null)
				validTargetCell.CancelReserve(Executer);
			
	        // Snap target is the destination cell when a return phase is set, else the cell the
	        // fighter now stands on.
	        if (returnToPosition)
	        {
				Executer.ToggleSnapToDesiredPosition(true, validTargetPoint.Position3D());
	        }
	        else
	        {
				Executer.ToggleSnapToDesiredPosition(true, Executer.GetPoint().Position3D());
	        }

			AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier> ();

			animationNotifier.OnSkillTickIncrease -= AnimationNotifier_OnSkillTickIncrease;

			// Turns off the pushed effect switched on at movement start.
			Executer.Fx.TogglePushed (false);
		}
        
		base.EndAction();
	}


    /// <summary>
    /// Runs the full destination search, so it also overwrites validTargetPoint and draws from
    /// CombatRandom when candidates exist. Returns null when a destination exists, else a localized
    /// error text.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override string DoErrorsCheckBeforeApply()
    {
        string ret = null;

        bool validPositionExist = false;

        AbstractFighter validTarget = null;

        validTargetPoint = GetValidAttackPosition(Executer, Target, TargetPosition, out validPositionExist, out validTarget);

        if (!validPositionExist)
        {
            ret = RebornLocalization.Get("INVALID_DASH_POSITION_ERROR");
        }

        return ret;
    }

    /// <summary>
    /// Allowed only when neither phase flag is set and CanInterrupted is true.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override bool CanBeInterrupted()
	{
		return  !goToCord
		        && !returnToPosition
		        && CanInterrupted;
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void Update()
	{		
		base.Update();
		
		// A dead executer ends the action before any movement.
		if(Executer.IsDead())
		{
			EndAction();

			return;
		}

		if(!requireEnemyTarget && !preRotated)
		{
			return;
		}

        if (goToCord && !HasFinished())
        {
            Vector3 validPoint = validTargetPoint.Position3D();

            Vector3 rotationVector = Vector3.zero;

            // Animator parameter read as progress, from 0 at the start to 1 at the destination;
            // Vector3.Lerp clamps it to that range.
            float normalizedAnimationTime = Executer.MyAnimator.GetFloat("movementCurveControlled");

            Vector3 lerpedPosition = Vector3.Lerp(originalPosition, validPoint, normalizedAnimationTime);

            float distanceBetweenOriginialAndPoint = (lerpedPosition - validPoint).magnitude;

            // Arrival is within 0.25 units or when the curve reads 0 or less. Over a 3-unit dash,
            // t=0.9 leaves 0.3 so movement continues, while t=0.95 leaves 0.15 and stops. The
            // lerped point is kept, not the exact cell centre.
            if (distanceBetweenOriginialAndPoint < 0.25f || normalizedAnimationTime <= 0f)
            {
                Executer.MyTransform.position = lerpedPosition;

                goToCord = false;

                // Faces the target on arrival; with no target, FixRotation gets a zero vector.
                if (enemyToLookAt != null)
                {
                    FighterRotationMovement fighterRotMov = Executer.GetComponent<FighterRotationMovement>();

                    Vector3 actualRotationToTarget = Target.transform.position - Executer.transform.position;

                    fighterRotMov.FixRotation(actualRotationToTarget);
                }
                else
                {
                    Executer.GetComponent<FighterRotationMovement>().FixRotation(rotationVector);
                }
            }
            else
            {
                Executer.MyTransform.position = lerpedPosition;
            }
        }
        else if (returnToPosition && !HasFinished())
        {
            float normalizedAnimationTime = Executer.MyAnimator.GetFloat("movementCurveControlled");

            Vector3 executerRotation = Executer.transform.position - validTargetPoint.Position3D();

            float magnitude = executerRotation.magnitude;

            // The return ends within 0.15 units or when the curve reads 0 or less, snapping
            // exactly to the cell centre.
            if (magnitude <= 0.15f || normalizedAnimationTime <= 0f)
            {
                Executer.MyTransform.position = validTargetPoint.Position3D();

				returnToPositionCompleted = true;

				if(endActionWhenReturnToPosition)
				{
					EndAction();
				}
            }
            else
            {
                // Keeps turning toward enemyToLookAt while moving, so this branch relies on a
                // Target having existed at start.
                Vector3 enemyRotation = enemyToLookAt.transform.position - Executer.transform.position;

                Executer.transform.rotation = Quaternion.Lerp(Executer.transform.rotation, Quaternion.LookRotation(enemyRotation), Time.deltaTime * IN_AIR_ROTATION_SPEED);

                Executer.MyTransform.position = Vector3.Lerp(originalHitPosition, validTargetPoint.Position3D(), normalizedAnimationTime);
            }
        }
		
		if((goToCord || returnToPosition) && !HasFinished())
		{
            // Sampled with the sideways offset; each change of cell adds one replay tick with a
            // null label.
            HexCoord executerCurrentPoint = Executer.GetPoint(offsetToAvoidIndeterministicBehaviour);
            if (executerCurrentPoint != previousPoint)
            {
                string previousPointString = null;
                CombatManager.Instance.ReplayManager.IncrementTickCount(previousPointString);
                previousPoint = executerCurrentPoint;
            }
		}
	}
	
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void StartDashAttack()
	{
		// Only a free dash turns to the point first; the callback is ignored if the action has
		// already finished.
		if(!requireEnemyTarget)
		{
			Executer.FighterMovementRotation.LookAtPoint(TargetPosition, false, 
			() => {
				if(!HasFinished())
					preRotated = true;
			});
		}

		PlayActionAnim(false);
		
		AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier>();

		// The work below waits for the animation's movement-start event, so goToCord can only
		// become true from then on.
		animationNotifier.RegisterMovementStartCallback(
		() => {
			float movementTime = animationNotifier.MeasureTimeBetweenTwoEventsInCurrentState("MovementStartEvent", "MovementEndEvent");
			
			this.movementTime = movementTime;

			int distanceFromExecuterTargetEnemy = HexCoord.Distance(Executer.GetPoint(), validTargetPoint);
			
			// Example: distance 1 with minDistanceForDisplacement 2 leaves goToCord false, so no
			// displacement happens.
			goToCord = distanceFromExecuterTargetEnemy >= minDistanceForDisplacement;

			// Dodge particles one unit above the executer, emitted facing backward.
			ParticleSystemManager.Instance.Emit(Executer.Fx.fxContainer.particlesDodge, Executer.transform.position + Vector3.up, - Executer.transform.forward, true);
			
			Executer.Fx.TogglePushed(true);
		});
	}
	
    /// <summary>
    /// Builds the straight hex line to the clicked cell and asks HexKit.Path for a path whose cost
    /// callback gives 1 only to open cells on that line. If no path exists, it cuts the line at the
    /// first blocking cell. The last one or two line cells become candidates, are filtered, and one
    /// is picked at random. With none left, it returns the executer's own cell and
    /// _validPositionExist false.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected virtual HexCoord GetValidAttackPosition(AbstractFighter _executer, AbstractFighter _targetEnemy, Vector3 _targetPosition, out bool _validPositionExist, out AbstractFighter _validTarget)
    {	
		GFFGrid grid = CombatManager.Instance.Grid;
        
        HexCoord executerPosition = _executer.GetPoint();

		HexCoord targetPosition = HexCoord.AtPosition(_targetPosition);

        HexCoord ret = targetPosition; 

		// Outside the grid nothing is valid, and the raw target cell is returned.
		if(!grid.IsInsideGrid(targetPosition))
		{
			_validPositionExist = false;
			
			_validTarget = null;

			return ret;
		}

		// A free dash cannot land on a cell already holding a fighter from the opposing-side
		// lookup.
		if(!requireEnemyTarget)
		{
			AbstractFighter _targetInTargetPosition = grid.GetCell(targetPosition).GetFighterIfAny(!Executer.IsPlayer);
			
			if(_targetInTargetPosition != null)
			{
				_validPositionExist = false;
				
				_validTarget = null;

				return ret;
			}
		}

		List<HexCoord> hexCordsInLine = new List<HexCoord>(HexKit.Line(executerPosition, targetPosition, true));
		
		hexCordsInLine.Add(targetPosition);

        GFFGridCell targetCord = grid.GetCell(targetPosition);
        // Passed to the enemy lookup in the cost callback, the way the executer is passed to the
        // ally lookup.
        AbstractFighter fighterInTargetCell = targetCord.GetFighterIfAny(!_executer.IsPlayer);

		//Find a path to the point

		HexPathNode[] aStarPath;

        // The callback gives 0 to cells outside the grid, traps, cells that cannot be stood on,
        // blocking enemies and allies other than the executer. Other cells get 1 on the line and 0
        // off it.
        bool canGo = HexKit.Path(out aStarPath, executerPosition, targetPosition,  
		(_pathNode, _coord) =>  { 
				
				uint weight = 1;

				GFFGridCell cord = grid.GetCell(_coord);

				if(!grid.IsInsideGrid(_coord))
				{
					return 0;
				}

				bool isTrap = cord.IsATrap();

				bool canStay = cord.CanStay;

				bool isOccupied = cord.GetFighterIfAny(_executer.IsPlayer, _executer) != null;

				AbstractFighter fighterIfAny = cord.GetFighterIfAny(!_executer.IsPlayer, fighterInTargetCell);

                // This local is true when the cell holds an enemy that blocks under the
                // goThroughEnemies field's rule.
                bool goThroughEnemies = false;

                if (!this.goThroughEnemies)
                {
                    goThroughEnemies = fighterIfAny != null;
                }
                else
                {
                    goThroughEnemies = fighterIfAny != null && fighterIfAny.GetStatValue(StatType.PUSH_MULTIPLIER) == 0f;
                }
                
	            if(isTrap || !canStay || goThroughEnemies)
	            {
	                return 0;
	            }

				if(isOccupied)
				{ return 0; }
	                 
	            bool pathIsBetterOrEqual = hexCordsInLine.Contains(_coord);

	            if(pathIsBetterOrEqual)
	                weight = 1;
	            else
	                weight = 0;

	                return weight;
	            }, true);

        AbstractFighter targetEnemy = null;

        // With no path, walks the line from the executer's end to the first trap, unstandable
        // cell, ally or counted enemy.
        if (!canGo && hexCordsInLine.Count > 0)
        {
            bool blockFound = false;

            int i = 0;

            while (!blockFound)
            {
                HexCoord currentCord = hexCordsInLine[i];

                GFFGridCell currentGridCord = grid.GetCell(currentCord);

                AbstractFighter fighterIfAny = currentGridCord.GetFighterIfAny(!_executer.IsPlayer);

                // Without goThroughEnemies, every enemy counts and targetEnemy is overwritten at
                // each step; with it, only enemies with PUSH_MULTIPLIER 0 are recorded.
                if (!this.goThroughEnemies)
                {
                    targetEnemy = fighterIfAny;
                }
                else if (fighterIfAny != null && fighterIfAny.GetStatValue(StatType.PUSH_MULTIPLIER) == 0f)
                {
                    targetEnemy = fighterIfAny;
                }

                AbstractFighter allyIfAny = currentGridCord.GetFighterIfAny(_executer.IsPlayer, _executer);

                if (currentGridCord.IsATrap() || !currentGridCord.CanStay || targetEnemy != null || allyIfAny != null)
                {
                    blockFound = true;
                }
                else
                {
                    ++i;
                }
            }

            // Drops everything after the blocking cell, and the blocking cell itself unless an
            // enemy holds it. For example, with 5 cells and a trap at index 3, only indices 0 to 2
            // remain.
            if (targetEnemy != null)
                ++i;

            hexCordsInLine.RemoveRange(i, hexCordsInLine.Count - i);
        }

		List<HexCoord> hexCordMovementAvaliable = new List<HexCoord>();

		if(hexCordsInLine.Count == 0)
        {
            hexCordMovementAvaliable.Add(executerPosition);
		}
        // One cell: a free dash takes it, while an enemy dash stays on the executer's cell.
        if(hexCordsInLine.Count == 1)
        {
            if (requireEnemyTarget)
                hexCordMovementAvaliable.Add(executerPosition);
            else
                hexCordMovementAvaliable.Add(hexCordsInLine[0]);
		}
        else if (hexCordsInLine.Count == 2)
        {
            if (requireEnemyTarget)
                hexCordMovementAvaliable.Add(hexCordsInLine[hexCordsInLine.Count - 2]);
            else
                hexCordMovementAvaliable.Add(hexCordsInLine[hexCordsInLine.Count - 1]);
        }
        else if (hexCordsInLine.Count >= 3)
        {
            HexCoord hexCord1 = default(HexCoord);
            HexCoord hexCord2 = default(HexCoord);

            if (requireEnemyTarget)
            {
                hexCord1 = hexCordsInLine[hexCordsInLine.Count - 2];
                hexCord2 = hexCordsInLine[hexCordsInLine.Count - 3];
            }
            else
            {
                hexCord1 = hexCordsInLine[hexCordsInLine.Count - 1];
                hexCord2 = hexCordsInLine[hexCordsInLine.Count - 2];
            }

            bool hexCord1IsValid = !canGo || ContainedInPath(hexCord1, aStarPath);

            if (hexCord1IsValid)
                hexCordMovementAvaliable.Add(hexCord1);

            if (requireEnemyTarget)
            {
                bool hexCord2IsValid = !canGo || ContainedInPath(hexCord2, aStarPath);

                if (hexCord2IsValid)
                    hexCordMovementAvaliable.Add(hexCord2);
            }
        }

        // The requested target is kept when a path exists; otherwise it is the enemy found
        // blocking the line, or null.
        _validTarget = null;

        if (canGo)
        {
            _validTarget = _targetEnemy;
        }
        else if (targetEnemy != null)
        {
            _validTarget = targetEnemy;
        }

        List<HexCoord> validPositions = new List<HexCoord>(2);

        // Enemy mode keeps only candidates exactly one hex from the target, so c at distance 1 and
        // b at distance 2 leave c. Free mode keeps all candidates only when a path was found, and
        // every other case yields none.
        bool isEnemyTarget = requireEnemyTarget && _validTarget != null && _validTarget.IsPlayer != Executer.IsPlayer;

        if (isEnemyTarget)
        {
            HexCoord validTargetPosition = _validTarget.GetPoint();

            int adjacentDistance = 1;

            for (int i = 0; i < hexCordMovementAvaliable.Count; ++i)
            {
                int distanceFromTarget = HexCoord.Distance(hexCordMovementAvaliable[i], validTargetPosition);

                if (distanceFromTarget == adjacentDistance)
                    validPositions.Add(hexCordMovementAvaliable[i]);
            }
        }
        else if (!requireEnemyTarget && canGo)
        {
            validPositions.AddRange(hexCordMovementAvaliable);
        }

        HexCoord nextCord = executerPosition;

		_validPositionExist = false;
        if (validPositions.Count > 0)
		{

            _validPositionExist = true;

            int index = CombatRandom.Range(SEED_ID, 0, validPositions.Count, "[DashAction] Point");

            nextCord = validPositions[index];
		}

		return nextCord;
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected bool ContainedInPath(HexCoord _hexCoord, HexPathNode[] _aStarPath)
	{
		bool containsCord = false;

		if(_aStarPath == null || _aStarPath.Length == 0)
			return containsCord;
		
		for(int i = 0; i < _aStarPath.Length; ++i)
		{
			if(_aStarPath[i].Location == _hexCoord)
			{
				containsCord = true;
				
				break;
			}
		}
		
		return containsCord;
	}
	
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected void ReturnToPosition()
	{
		returnToPosition = true;

        returnToPositionCompleted = false;

        originalHitPosition = Executer.transform.position;
	}
		
	
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected virtual void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
		Executer.MyAnimator.SetTrigger(Executer.hitAnimatorParameter);

		EndAction();

		Interrupt();
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void AnimationNotifier_OnSkillTickIncrease()
    {
        string actionName = null;
        CombatManager.Instance.ReplayManager.IncrementTickCount(actionName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Executer_MyLifeModule_OnKill(GameObject _who)
	{
        EndAction();
	}
}
