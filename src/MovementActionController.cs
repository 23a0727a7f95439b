/*
 * Moves a fighter cell by cell along an A* path on a hex grid, driving its animator and transform
 * and charging movement points for each step. StartExecutingAction finds the path, snaps the
 * target to the path's last node and reserves the first cells. Update does nothing until the
 * animator reports a movement state or transition, then steps the transform toward the next cell.
 * Once a cell is reached it charges points, moves the reservations forward, and ends when points
 * or path run out. Interrupt and EndAction stop the move animation and release reservations.
 * MovementIncreaseAction cuts the turns of matching damage conditions before running its base
 * behaviour, and rates itself for the AI by comparing enemy path lengths with remaining movement
 * points.
 */
using UnityEngine;
using System.Collections.Generic;
using Settworks.Hexagons;


public class MovementActionController : ActionController
{
    public float movementSpeed = 1f;
    public float dodgeSpeedModifier = 1f;
    public int maxDodges = 1;
    public string dodgeTriggerName = "dodge";
    public string animatorMoveBoolName = "move";
    /// <summary>
    /// Compared with the layer 0 state tag, while the next field is compared with the transition's
    /// user name; both hash the same string.
    /// </summary>
    private readonly int movementTagHash = Animator.StringToHash("Movement");
    private readonly int movementTransitionHash = Animator.StringToHash("Movement");
    /// <summary>
    /// Index into path of the node currently being walked to; it can pass the last index, which
    /// PathEndsReached treats as the end.
    /// </summary>
    private int pathIndex;
    /// <summary>
    /// Counts dodges started here; CheckDodgeMovement stops at maxDodges, and the jump attack needs
    /// it to be zero.
    /// </summary>
    private int dodgeCounter;
    private bool dodging;
    /// <summary>
    /// While set, Update does not move the fighter; it is cleared by an animator movement state or
    /// transition, or by MovementStateReached.
    /// </summary>
    private bool waitingMoving;

    public HexCoord TargetHextPoint { get; set; }
    public bool EnoughtMovementPoints { get; private set; }
    public bool ThereIsPath { get; private set; }

    public override void InitializeAction(SerializableAction _serializable, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default)
    {
        base.InitializeAction(_serializable, level, _executer, _target, _targetPosition);
        TargetHextPoint = HexCoord.AtPosition(_targetPosition);
        castedAction = _serializable as SerializableMovementAction;
        grid = CombatManager.Instance.Grid;
    }

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        currentPathPoint = Executer.GetPoint();
        previousPoint = Executer.GetPoint();
        nextPoint = currentPathPoint;
        nearEnemyMovementCost = castedAction.affectedByEnemyRange ? (int)Executer.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST) : 1;
        // A true "Flee" context entry drops the near-enemy surcharge to 1 even when the action is
        // affected by enemy range.
        if (context.ContainsKey("Flee") && (bool)context["Flee"])
        {
            nearEnemyMovementCost = 1;
        }

        path = grid.GetAStarPath(Executer, Executer.GetPoint(), TargetHextPoint, Executer.IsPlayer, Color.blue, nearEnemyMovementCost, false, false, true, false);

        // An unreachable or empty target ends the action at once and resets the movement pool,
        // reserving no cell.
        if (path == null || path.Length == 0)
        {
            TargetHextPoint = Executer.GetPoint();
            Executer.ResetConsumableStatPoints(StatType.MOVEMENT_POINTS);
            EndAction();
        }
        else
        {
            // The path may stop short of the request, so the target becomes the last node actually
            // reachable.
            TargetHextPoint = path[path.Length - 1].Location;
            pathIndex = 0;

            nextPoint = path[pathIndex].Location;

            waitingMoving = true;
            ToggleMove(true);
            // Checked before any movement so that the very first step can already be a dodge.
            CheckDodgeMovement(path[pathIndex].Location);
            // Reserves the standing cell and path[0], so other fighters see both as taken.
            ReserveCells();
        }
    }

    protected override void Update()
    {
        base.Update();

        if (HasFinished())
        {
            return;
        }

        AnimatorStateInfo _animatorState = Executer.MyAnimator.GetCurrentAnimatorStateInfo(0);
        // Layer 0 is in movement when its state has the "Movement" tag or its active transition
        // carries that user name.
        bool _inMovementState = _animatorState.tagHash == movementTagHash;
        if (!_inMovementState)
        {
            AnimatorTransitionInfo _transitionInfo = Executer.MyAnimator.GetAnimatorTransitionInfo(0);
            _inMovementState = _transitionInfo.userNameHash == movementTransitionHash;
        }
        if (_inMovementState)
        {
            waitingMoving = false;
        }

        if (hasFinished || waitingMoving)
        {
            return;
        }
        
        GFFGrid _localGrid = grid;
        // Past the end of the path the fighter aims at the cell it already occupies.
        nextPoint = PathEndsReached(pathIndex) ? currentPathPoint : path[pathIndex].Location;
        Vector3 targetPosition = _localGrid.GetPosition(nextPoint);
        Vector3 startPosition = Executer.MyTransform.position;
        if (!dodging)
        {
            CheckDodgeMovement(nextPoint);
        }
              
        Vector3 _value = Executer.MyAnimator.velocity;
        float _mag = _value.magnitude;
        // Speed is taken from the animator's velocity and scaled by the dodge or normal
        // multiplier. For example, a magnitude of 2 with movementSpeed 1 allows 2 units per
        // second; MoveTowards never overshoots the cell.
        float distanceModifier = _mag;
        if (dodging)
        {
            distanceModifier *= dodgeSpeedModifier;
        }
        else
        {
            distanceModifier *= movementSpeed;
        }

        Vector3 direction = targetPosition - startPosition;
        // Squared distance, measured before this frame's move. The thresholds apply to it
        // directly, so 0.1 means about 0.32 units and 1.45 about 1.2 units.
        float _distance = (direction).sqrMagnitude;
        
        Executer.MyAnimator.SetFloat("movementForward", 1.0f, 0.3f, Time.deltaTime );


        Vector3 lookTarg = Vector3.zero;    
        // During a dodge with a selected enemy the fighter keeps facing the enemy instead of the
        // cell it moves to.
        if( Executer.SelectedEnemy != null && dodging)		
        { 				    		    
            lookTarg = Executer.SelectedEnemy.MyTransform.position;		
        }		
        else		
        { 	
            lookTarg = targetPosition;    
        }
        Executer.MyTransform.position = Vector3.MoveTowards(Executer.MyTransform.position, targetPosition, distanceModifier * Time.deltaTime);
        Quaternion rot = Quaternion.LookRotation(lookTarg - startPosition);
        // Turning is capped at ROT_SPEED degrees per second, for example 400 × 0.02 = 8 degrees in
        // a 50 fps frame.
        Executer.MyTransform.rotation = Quaternion.RotateTowards( Executer.MyTransform.rotation , rot , Time.deltaTime * ROT_SPEED);

        float distanceUmbral = DEFAULT_TARGET_UMBRAL;
        if (castedAction.jumpAttack)
        {
            // Holds when the current node is the last one, at least two nodes have already been
            // passed (index 2 or more) and no dodge was used. The wider threshold then counts the
            // final cell as reached from farther away.
            if (PathEndsReached(pathIndex + 1) && pathIndex > 1 && dodgeCounter == 0)
            {
                HitActionController.SetRunAttackFlag();
                distanceUmbral = ATTACK_WITH_JUMP_UMBRAL;
            }
        }
        
        if (_distance < distanceUmbral)
        {

            // Charged before pathIndex moves on, so the cost is for the node just reached.
            EnoughtMovementPoints = ConsumePoints();

            // Releases the old current/next pair before advancing, then reserves the new pair, so
            // only the cells around the fighter stay held.
            CancelReserve();

            currentPathPoint= nextPoint;
            pathIndex++;
            nextPoint = PathEndsReached(pathIndex) ? currentPathPoint : path[pathIndex].Location;
            ReserveCells();

            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            ThereIsPath = !PathEndsReached(pathIndex);

            // Ends when the pool is spent or no node is left; with 3 points and a step costing 3,
            // the pool reaches 0 and the action stops.
            if (!EnoughtMovementPoints || !ThereIsPath)
            {
                EndAction();
            }
            // Cleared on every arrival so the next cell is checked for a dodge again.
            dodging = false;
        }
        HexCoord currentPoint = Executer.GetPoint();
        // A second tick is counted whenever the grid cell under the fighter changes, independent
        // of path arrivals.
        if (currentPoint != previousPoint)
        {
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            previousPoint = currentPoint;
        }
    }

    protected override void Interrupt()
    {
        base.Interrupt();
        // The step is charged only if the fighter already stands on the cell it was heading to; it
        // is then snapped to the centre of its current cell.
        if (nextPoint == Executer.GetPoint())
        {
            ConsumePoints();
        }
        Executer.ToggleSnapToDesiredPosition(true, Executer.GetPoint().Position3D());
        ToggleMove(false);
        
        CancelReserve();
    }

    protected override void EndAction()
    {
        // Skipped when already finished, so the animation and reservations are not reset a second
        // time.
        if (!HasFinished())
        {
            ToggleMove(false);
            CancelReserve();
        }
        base.EndAction();
    }

    private void ToggleMove(bool _toggle)
    {
        if (_toggle)
        {
            // Selector 0 picks plain movement; dodges set it to 2, 3 or 4.
            Executer.MyAnimator.SetInteger(animationSelectorParameter, 0);
        }
        
        Executer.MyAnimator.SetBool(animatorMoveBoolName, _toggle);
        if (!_toggle)
        {
            // Clears a pending dodge trigger, and lets the blend values fall to 0 with 0.3 s
            // damping.
            Executer.MyAnimator.ResetTrigger(dodgeTriggerName);
            Executer.MyAnimator.SetFloat("movementForward", 0.0f, 0.3f, Time.deltaTime );
            Executer.MyAnimator.SetFloat("movementSide", 0.0f, 0.3f, Time.deltaTime );
        }
    }

    private void CheckDodgeMovement(HexCoord _nextPoint)
    {
        if (Executer.SelectedEnemy == null)
        {
            return;
        }

        int _distance = HexCoord.Distance(Executer.SelectedEnemy.GetPoint(), Executer.GetPoint());
        // Only an enemy in an adjacent cell prompts a dodge, and only while dodges remain.
        if (_distance == 1 && dodgeCounter < maxDodges)
        {
            Quaternion rotation = Executer.transform.rotation;
            HexCoord currentPoint = Executer.GetPoint();
            HexCoord frontPoint = GFFGrid.GetHexForwardPoint(Executer.MyTransform, currentPoint, 60f);
            HexCoord forwardRight= GFFGrid.GetHexForwardPoint(Executer.MyTransform, currentPoint, 120f);
            HexCoord forwardLeft= GFFGrid.GetHexForwardPoint(Executer.MyTransform, currentPoint, -60f);
            HexCoord backwardRight= GFFGrid.GetHexForwardPoint(Executer.MyTransform, currentPoint, -120f);
            HexCoord backwardPoint= GFFGrid.GetHexForwardPoint(Executer.MyTransform, currentPoint, -180f);

            int result = -1;
            // Neighbours found at 60° or 120° select 3, those at -60° or -120° select 2 and -180°
            // selects 4; any other next cell starts no dodge.
            if (_nextPoint == frontPoint || _nextPoint == forwardRight)
            {
                result = 3;
            }
            else if (_nextPoint == forwardLeft || _nextPoint == backwardRight)
            {
                result = 2;
            }
            else if (_nextPoint == backwardPoint)
            {
                result = 4;
            }
            
            if (result != -1)
            {
                dodging = true;
                Executer.MyAnimator.SetInteger(animationSelectorParameter, result);
                Executer.MyAnimator.SetTrigger(dodgeTriggerName);
                dodgeCounter++;
                return;
            }
            
            // With no dodge chosen, puts back the rotation read before the neighbour lookups.
            Executer.transform.rotation = rotation;
        }
    }

    private bool PathEndsReached(int _index)
    {
        // True once the index passes the last node.
        return _index >= path.Length || path.Length == 0;
    }

    /// <summary>
    /// Public way to end the wait for the movement state without the animator check in Update.
    /// </summary>
    public void MovementStateReached()
    {
        waitingMoving = false;
    }

    private bool ConsumePoints()
    {
        bool _value = false;
        int _pathCost = Executer.GetConsumableStatPoints(StatType.MOVEMENT_POINTS);
        if (!PathEndsReached(pathIndex))
        {
            // Cost of entering the current node as given by the grid; it is charged only when
            // consumeMovementPoints is set. Otherwise the step always counts as affordable.
            int _cost = (int)grid.GetCellCost(false,Executer.IsPlayer, nearEnemyMovementCost, path[pathIndex], nextPoint, Executer, 99);
            if (castedAction.consumeMovementPoints)
            {
                _pathCost = Executer.ModifyConsumableStatPoints(StatType.MOVEMENT_POINTS, -_cost);
                // Reaching exactly zero counts as not enough, so the step that empties the pool is
                // the last one.
                _value = _pathCost > 0;
            }
            else 
            {
                _value = true;
                
            }
        }
        
        return _value;
    }

    private void ReserveCells()
    {
        GFFGridCell _currentCell = grid.GetCell(currentPathPoint);
        _currentCell.Reserve(Executer);
        if (nextPoint != currentPathPoint)
        {
            GFFGridCell _nextCell = grid.GetCell(nextPoint);
            _nextCell.Reserve(Executer);
        }
    }

    /// <summary>
    /// Cancels both cells even when they are the same cell.
    /// </summary>
    private void CancelReserve()
    {
        GFFGridCell _currentCell = grid.GetCell(currentPathPoint);
        _currentCell.CancelReserve(Executer);
        GFFGridCell _nextCell = grid.GetCell(nextPoint);
        _nextCell.CancelReserve(Executer);
    }

    public override bool CanBeInterrupted()
    {
        return true;
    }

    [System.Serializable]
    public class SerializableMovementAction : SerializableAction
    {
        public bool consumeMovementPoints;
        public bool affectedByEnemyRange;
        public bool jumpAttack;
    }
    
    /// <summary>
    /// Thresholds for the squared distance in Update.
    /// </summary>
    static readonly float DEFAULT_TARGET_UMBRAL = 0.1f;
    static readonly float ATTACK_WITH_JUMP_UMBRAL = 1.45f;
    const float ROT_SPEED = 400f;
    GFFGrid grid;

    HexCoord previousPoint;
    HexCoord currentPathPoint;
    HexCoord nextPoint;
    HexPathNode[] path;
    SerializableMovementAction castedAction;
    int nearEnemyMovementCost;
}

public class MovementIncreaseAction : ModifyConsumablePointsAction
{
    public DamageTypes damageConditionToRemove = DamageTypes.NONE;

    /// <summary>
    /// For each condition of the configured damage type, lowers its turns by its own current count
    /// and shows the skill icon once per condition, then runs the base behaviour.
    /// </summary>
    public override void StartExecutingAction(System.Action _callback)
    {
        Dictionary<DamageTypes, List<ConditionController>> _damageConditions = Target.GetAllDamageConditionControllers();
        foreach (var _condition in _damageConditions)
        {
            if (_condition.Key == damageConditionToRemove)
            {
                for (int _i = 0; _i < _condition.Value.Count; _i++)
                {
                    ConditionController _controller = _condition.Value[_i];
                    _controller.DecreaseTurns( (int)_controller.GetTurns());
                    ActiveSkillSO _activeSkillSo = GetContextEntry<ActiveSkillSO>("Skill");
                    GFFLabelManager.Instance.ShowIcon(Target.transform, _activeSkillSo.spriteIcon);
                }
            }
        }
        base.StartExecutingAction(_callback);
    }
    
    /// <summary>
    /// Keeps a negative base weight unchanged. Otherwise it raises the weight to 2 for the first
    /// enemy whose path is longer than the remaining points and stops, or to 1 when a path matches
    /// them exactly. With 4 points and enemy paths of 3, 4 and 6, the result is 2.
    /// </summary>
    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int _value = 0;
        GFFGrid _grid = CombatManager.Instance.Grid;
        int _nearEnemyMovementCost = (int) _executer.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST);
        
        _value = base.EvaluateWeightForAI(_executer, _target, _triggerTarget, _position, _activeSkill, _trigger);

        if (_value >= 0)
        {
            AbstractFighter[] _enemies = CombatManager.Instance.GetFighters(!_executer.IsPlayer);
            for (int _i = 0; _i < _enemies.Length; _i++)
            {
                AbstractFighter _enemy = _enemies[_i];
                HexPathNode[] _path =
                    _grid.GetAStarPath(_executer, _enemy.GetPoint(), Color.clear, _nearEnemyMovementCost);
                // Enemies with no path are ignored and leave the weight as it is.
                if (_path == null || _path.Length == 0)
                {
                    continue;
                }

                int _remainingMovementPoints = _executer.GetConsumableStatPoints(StatType.MOVEMENT_POINTS);
                
                if (_path.Length > _remainingMovementPoints)
                {
                    _value = Mathf.Max(_value, 2);
                    break;
                }
                else if (_path.Length == _remainingMovementPoints)
                {
                    _value = Mathf.Max(_value, 1);
                }
                else
                {
                    _value = Mathf.Max(_value, 0);
                }
            }
        }
        
        return _value;
    }
}
