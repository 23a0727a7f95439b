/*
 * Holds four combat states of a fighter: being pushed, fleeing, being stunned, and carrying out a
 * manual action. PushedState reserves a destination cell and moves the fighter toward it along an
 * animation curve. As it crosses each hex it checks for traps, walls and cliffs, and it may bounce
 * back or carry on one cell further before returning to target selection or idle. FleeState gives
 * the fighter flee movement points and gets a destination from a clicked cell or the AI, then
 * passes it to the moving state with a "Flee" flag. StunnedState shows particles above the fighter
 * until its stun time runs out, and ExecuteManualAction starts an action and leaves when the
 * action or its animation ends, or when an interruptible action is hit.
 */
using System;
using System.Collections;
using DG.Tweening;
using static FSM;
using Settworks.Hexagons;
using UnityEngine;
using UnityEngine.Serialization;

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    public partial class FightingState : CommonFighterState
    {
    }

    [System.Serializable]
    public partial class PushedState : CommonFighterState
    {
        /// <summary>
        /// Set from the "attackResult" parameter; Enter overwrites its pushedCells with the
        /// distance actually travelled, so later readers see the real push length.
        /// </summary>
        public AttackResult LastAttackResult { get; private set; }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // The "attackResult" entry must hold an AttackResult; otherwise this is null and the
            // read of pushedCells below throws.
            LastAttackResult = _parameters["attackResult"] as AttackResult;
            pushAngle = 0f;

            if (_parameters.ContainsKey("pushAngle"))
            {
                // The boxed value must be a float, since unboxing a double or int to float throws
                // InvalidCastException.
                pushAngle = (float) _parameters["pushAngle"];
            }

            bool avoidRotation = false;
            if (_parameters.ContainsKey("avoidRotation"))
            {
                avoidRotation = (bool) _parameters["avoidRotation"];
            }

            HexCoord targetCell;
            pushedTime = 0f;

            int cells = LastAttackResult.pushedCells;
            // A counter where the target hex equals the attacker hex pushes one cell further; for
            // example pushedCells 2 becomes 3.
            if (LastAttackResult.targetHexPoint == LastAttackResult.attackerHexpoint &&
                LastAttackResult.attackType == AttackTypes.COUNTER)
            {
                //On counter attack don't push me and allow the enemy get out from the trap!
                cells++;
            }

            // The rotation is saved before turning toward the attacker so it can be restored when
            // the push moves zero cells.
            Quaternion originalRotation = myOwner.transform.rotation;
            if (!avoidRotation)
                myOwner.FighterMovementRotation.LookAtPoint(LastAttackResult.attacker.MyTransform.position);
                
            if (_parameters.ContainsKey("pushAngle"))
            {
                pushAngle = (float) _parameters["pushAngle"];
            }

            targetCell = new HexCoord();
            // An explicit target cell parameter overrides the grid's choice, which is computed
            // from the target's point, the attacker, the target hex, the cell count and pushAngle.
            if (_parameters.ContainsKey(TARGET_CELL_PARAM))
            {
                targetCell = (HexCoord)_parameters[TARGET_CELL_PARAM];
            }
            else
            {
                targetCell = myOwner.MyGrid.GetValidTargetPointInStraightOrPerpendicularLine(LastAttackResult.target.GetPoint(), LastAttackResult.attacker, LastAttackResult.targetHexPoint, cells, pushAngle);
            }

            // Distance is measured from the fighter's current hex: if 3 cells were asked for but
            // the grid returns a cell 1 away, pushedCells becomes 1.
            int distance = HexCoord.Distance(myOwner.GetPoint(), targetCell);
            if (distance == 0)
            {
                myOwner.MyTransform.rotation = originalRotation;
            }
            LastAttackResult.pushedCells = distance;

            this.targetCell = myOwner.MyGrid.GetCell(targetCell);
            // Only one cell is reserved at a time: Bounce and the pivot step in Update cancel the
            // old reservation before reserving a new one, and Exit cancels the last one.
            this.targetCell.Reserve(myOwner);

            if (this.targetCell.endsJustInTheBorder)
            {
                // On a border cell the target is moved forward by half of
                // SNAP_OFFSET_WHEN_WALL_BORDER instead of the exact cell centre.
                targetPosition = myOwner.MyGrid.GetPosition(targetCell) + myOwner.MyTransform.forward * SNAP_OFFSET_WHEN_WALL_BORDER / 2.0f;
            }
            else
            {
                targetPosition = myOwner.MyGrid.GetPosition(targetCell);
            }

            // This is the Lerp start point for the current leg, and currentPoint is the last hex
            // crossed, which Update compares against.
            originalTargetPosition = myOwner.transform.position;
            currentPoint = myOwner.GetPoint();
            // Snapping is switched off while Update drives the position directly; Exit sets
            // desiredFixedPosition to the final hex centre.
            myOwner.ToggleSnapToDesiredPosition(false);
            myOwner.Fx.TogglePushed(true);
            // The first leg uses pushCurve; Bounce and the pivot step switch to the dodge curve
            // when the owner has DodgeTrap.
            m_usePushWithDodgeCurve = false;

            EnterDone();
        }

        public override void Interrupt(ITurnTarget _who)
        {
            base.Interrupt(_who);
            // The interrupt is passed on to the fighting state only when it is this fighter's turn
            // and its attack coroutine is running.
            if (myOwner.IsMyTurn() && myOwner.fightingState.AttacksCoroutineRunning)
            {
                myOwner.fightingState.Interrupt(_who);
            }
        }

        public override void Update()
        {
            base.Update();
            HexCoord nextPos;

            // The curve value is the Lerp factor for the elapsed time of the current leg;
            // Vector3.Lerp clamps it to 0..1, so once the curve reaches 1 the fighter sits on
            // targetPosition.
            pushedTime += Time.deltaTime;
            AnimationCurve curve = (m_usePushWithDodgeCurve) ? myOwner.pushWithDodgeCurve.curve : myOwner.pushCurve.curve;
            myOwner.MyTransform.position = Vector3.Lerp(originalTargetPosition, targetPosition, curve.Evaluate(pushedTime));

            nextPos = myOwner.GetPoint();

            // Cell checks run once per hex crossed, not once per frame.
            if (nextPos != currentPoint)
            {
                HexCoord previousPoint = currentPoint;
                currentPoint = nextPos; 

                GFFGridCell cell = myOwner.MyGrid.GetCell(currentPoint);
                // TRAP_STAY and EMPTY cells bounce only when not accessible, TRAP_CANT_STAY always
                // bounces after any trap damage, and CLIFF applies damage equal to maxLife without
                // bouncing.
                if (cell.celltype == GFFGridCell.CellTypes.TRAP_STAY)
                {
                    if (!cell.IsAccessible(myOwner))
                        Bounce(previousPoint);
                }
                else if (cell.celltype == GFFGridCell.CellTypes.TRAP_CANT_STAY)
                {
                    if (cell.AssignedTrap != null)
                    {
                        float damage = cell.AssignedTrap.GetDamage();
                        myOwner.ApplyTrapDamage(damage, cell.AssignedTrap.damageCondition, false, AttackTypes.TRAP, cell.celltype);
                    }
                    Bounce(previousPoint); 
                }
                else if (cell.celltype == GFFGridCell.CellTypes.EMPTY)
                {
                    if (!cell.IsAccessible(myOwner))
                        Bounce(previousPoint);
                }
                else if (cell.celltype == GFFGridCell.CellTypes.CLIFF)
                {
                    myOwner.ApplyDamage(null, AttackTypes.CLIFF, myOwner.MyLifeModule.maxLife, false, false);
                }

                // The replay tick count advances once for every hex crossed.
                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            }

            Vector3 diff = myOwner.MyTransform.position - targetPosition;
            // Arrival means being within about 0.316 units of the target, since the squared
            // distance must be under 0.1.
            if(diff.sqrMagnitude < 0.1f) 
            {
                if (targetCell.celltype == GFFGridCell.CellTypes.EMPTY)
                {
                    ChangeState();
              
                }
                else if (targetCell.CanStay || !targetCell.IsAccessible(myOwner))
                {
                    ChangeState();
                }
                else
                {
                    // The next hex is taken forward from the fighter's transform at pushAngle, and
                    // a new leg starts from the current position with pushedTime reset.
                    HexCoord originalPivotalCell = GFFGrid.GetHexForwardPoint(myOwner.MyTransform, targetCell.hexCoord, pushAngle);
                    targetPosition = originalPivotalCell.Position3D();
                    originalTargetPosition = myOwner.transform.position;
                    pushedTime = 0;
                    m_usePushWithDodgeCurve = myOwner.DodgeTrap;

                    if (targetCell.celltype == GFFGridCell.CellTypes.WALL)
                    {
                        // Hitting a wall deals damage computed from the attacker with the combat
                        // manager's wall percentage.
                        myOwner.ApplyTrapDamage(myOwner.CalculateDamage(LastAttackResult.attacker, AttackTypes.WALL, false, CombatManager.Instance.damagePercentBecauseHitOnWall), null, false, AttackTypes.WALL, targetCell.celltype);
                    }
                    else if (targetCell.celltype == GFFGridCell.CellTypes.CLIFF)
                    {
                        myOwner.ApplyDamage(null, AttackTypes.CLIFF, myOwner.MyLifeModule.maxLife, false, false);
                    }

                    // When the next hex lies outside the grid the push ends and the current
                    // reservation is kept until Exit.
                    if (!myOwner.MyGrid.IsInsideGrid(originalPivotalCell))
                    {
                        ChangeState();
                    }
                    else
                    {
                        targetCell.CancelReserve(myOwner);
                        targetCell = myOwner.MyGrid.GetCell(originalPivotalCell);
                        targetCell.Reserve(myOwner);

                        // If the new cell cannot be stayed on or entered, the state ends right
                        // away, and Exit releases that reservation.
                        if (!targetCell.CanStay || !targetCell.IsAccessible(myOwner))
                            ChangeState();
                    }
                }
            }
        }

        private void ChangeState()
        {
            // Goes back to selecting a target only on this fighter's own turn with no attack
            // coroutine running; otherwise goes to idle.
            if (myOwner.IsMyTurn() && !myOwner.fightingState.AttacksCoroutineRunning)
                ChangeState(myOwner.selectingTarget);
            else
                ChangeState(myOwner.idleState);
        }

        private void Bounce(HexCoord previousPoint)
        {
            // Releases the forward cell and reserves the hex just left, then restarts the Lerp
            // from the current position so the fighter slides back.
            targetCell.CancelReserve(myOwner);

            targetCell = myOwner.MyGrid.GetCell(previousPoint);
            targetPosition = targetCell.hexCoord.Position3D();

            targetCell.Reserve(myOwner);
            pushedTime = 0;

            originalTargetPosition = myOwner.transform.position;
            m_usePushWithDodgeCurve = myOwner.DodgeTrap;
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            // The fixed position is set to the centre of the hex the fighter ended in, whichever
            // cell it had reserved.
            myOwner.desiredFixedPosition = myOwner.GetPoint().Position3D();
            targetCell.CancelReserve(myOwner);

            myOwner.Fx.TogglePushed(false);

        }
    }

    [System.Serializable]
    public partial class FleeState : CommonFighterState
    {
        public override void Enter(Hashtable _parameters)
        {
            // Needs an "attackResult" entry; when its fleePoints is zero or less no point is
            // chosen here.
            base.Enter(_parameters);

            attackResult = _parameters["attackResult"] as AttackResult;

            pointSelected = false;
            int generalMinDist = 1;

            if (attackResult.fleePoints > 0)
            {
                // Movement points are reset and then changed by fleePoints, giving the flee
                // budget.
                myOwner.ResetConsumableStatPoints(StatType.MOVEMENT_POINTS);
                myOwner.ModifyConsumableStatPoints(StatType.MOVEMENT_POINTS, attackResult.fleePoints);

                if (autoMode == CombatManager.AUTO_MODE.MANUAL)
                {
                    // Manual mode highlights cells within fleePoints at a minimum distance of 1
                    // and waits for a click; Exit removes the handler.
                    myOwner.MyGrid.StartSelectingCell(myOwner, attackResult.fleePoints, Color.green * 0.5f, generalMinDist, false);
                    myOwner.MyGrid.OnCellClicked += HandleOnCellClicked;
                }
                else
                {
                    AbstractFighter selectedEnemy = null;
                    bool enemyReachable = false;

                    // Outside manual mode the AI picks the point in Enter; if it finds none, the
                    // fighter's step is ended.
                    if (myOwner.MyAI.GetTargetCell(attackResult.fleePoints, generalMinDist, true, false, ref selectedPoint, ref selectedEnemy, ref enemyReachable))
                    {
                        pointSelected = true;
                        myOwner.SelectedEnemy = selectedEnemy;
                    }
                    else
                    {
                        myOwner.EndStep();
                    }
                }
            }

            EnterDone();
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            myOwner.MyGrid.OnCellClicked -= HandleOnCellClicked;
        }

        public override void Update()
        {
            base.Update();
            MovingState fleeMovingState;
            Hashtable parameters;

            // Manual and full-auto modes move as soon as a point is chosen, while semi-auto also
            // waits for a right mouse click.
            if (autoMode == CombatManager.AUTO_MODE.MANUAL && pointSelected)
            {
                fleeMovingState = myOwner.movingState;
                parameters = new Hashtable();
                parameters.Add("selectedPoint", selectedPoint);
                parameters.Add("Flee", true);

                ChangeState(fleeMovingState, parameters);
            }

            if (autoMode == CombatManager.AUTO_MODE.SEMI_AUTO && Input.GetMouseButtonDown(1) && pointSelected)
            {
                fleeMovingState = myOwner.movingState;
                parameters = new Hashtable();
                parameters.Add("selectedPoint", selectedPoint);
                parameters.Add("Flee", true);

                ChangeState(fleeMovingState, parameters);
            }

            if (autoMode == CombatManager.AUTO_MODE.FULL_AUTO && pointSelected)
            {
                fleeMovingState = myOwner.movingState;
                parameters = new Hashtable();
                parameters.Add("selectedPoint", selectedPoint);
                parameters.Add("Flee", true);

                ChangeState(fleeMovingState, parameters);
            }
        }

        void HandleOnCellClicked(HexCoord _point)
        {
            // Only records the click; the move to the moving state happens on the next Update.
            selectedPoint = _point;
            pointSelected = true;
        }
    }

    [System.Serializable]
    public partial class StunnedState : CommonFighterState
    {

        #region MonoBehaviour Callbaks
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // The particle instance is created on the first stun and reused by later stuns.
            if (stunParticlesTransform == null)
            {
                GameObject _particlesInstance = Instantiate(stunnedParticles);
                stunParticlesTransform = _particlesInstance.GetComponent<Transform>();   
            }
            
            stunParticlesTransform.GetComponent<ParticleSystem>().Play();

            // "StunTime" must be a boxed float.
            currentStunTime = (float)_parameters["StunTime"];

            EnterDone();
        }

        public override void Update()
        {
            base.Update();

            // Keeps the particles two units above the fighter every frame.
            stunParticlesTransform.position = myOwner.MyTransform.position + Vector3.up * 2;

            // Returns to idle once currentStunTime is zero or less.
            if (currentStunTime <= 0)
            {
                ChangeState(myOwner.idleState);
            }
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            stunParticlesTransform.GetComponent<ParticleSystem>().Stop();

        }
        #endregion
    }

    [System.Serializable]
    public partial class ExecuteManualAction : CommonFighterState
    {
        public ActionController ActionController { get; private set; }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            interrupted = false;

            timeWaitingAnimationStarts = 0;

            // Needs "action", "skill" and a boxed bool "duplicated" entry.
            ActionController = _parameters["action"] as ActionController;
            skill = _parameters["skill"] as SkillScriptableObject;
            bool duplicated = (bool)_parameters["duplicated"];

            // Every coroutine on the owner is stopped before the animation-wait coroutine may be
            // started below.
            myOwner.StopAllCoroutines();
            myOwner.FighterMovementRotation.LookAtPoint(ActionController.Target.MyTransform.position);

            ActiveSkillSO activeSkill = skill as ActiveSkillSO;
            // A skill that is not an ActiveSkillSO gets no exit route or attack handler here.
            if (activeSkill != null)
            {
                // A duplicated entry neither starts the action again nor adds a second finish
                // handler.
                if (!duplicated)
                {
                    ActionController.StartExecutingAction();
                }

                bool shouldInterrupt = activeSkill.interrupt || ActionController.ShouldInterrupt();

                // Interrupting actions leave when the action finishes, unless the skill forces
                // waiting; the rest leave when the skill animation ends.
                if (shouldInterrupt && !activeSkill.forceWaitToAnimationEnds)
                {
                    if (!duplicated)
                    {
                        ActionController.OnActionFinishes += ExitWhenActionEnds;
                    }
                }
                else
                {
                    myOwner.StartCoroutine(ExitWhenSkillAnimationEnds());
                }

                myOwner.OnAttackReceived += MyOwner_OnAttackReceived;
            }

            EnterDone();
        }

        void MyOwner_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
        {
            // Being hit leaves this state only if the action allows being interrupted.
            if (ActionController.CanBeInterrupted())
                ChangeToNextState();
        }

        void ExitWhenActionEnds(ActionController _skillConctroller)
        {
            ChangeToNextState();
        }
    }
}
