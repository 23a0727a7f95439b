/*
 * Runs a fighter's end-of-step, moving and fighting states. MovingState.Enter reads its Hashtable
 * parameters and either reuses a passed action controller or builds one: forced movement, plain
 * movement, or moving through an enemy on the line. It starts that controller, and
 * WhatToDoWhenPathEnds then picks the next state: selecting target, fighting the enemies in range,
 * idle, or ending the step. FightingState gets those enemies, waits for a point to attack
 * according to the auto mode, gathers the enemies in the attack area, turns the fighter to face
 * the point and then rolls the attacks. The states share the owner's FSM, grid, consumable stat
 * points and events, and reset their own flags in Enter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static FSM;
using UnityEngine;
using Settworks.Hexagons;

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    public partial class EndStepState : CommonFighterState
    {

        /// <summary>
        /// Waits until there is no end action or it has finished. It then snaps the owner to its
        /// current transform position, refills action and attack points, and ends the step. As an
        /// iterator it only runs when started as a coroutine.
        /// </summary>
        private IEnumerator ExecuteEndActionCoroutine(ActionController _endAction)
        {
            yield return new WaitUntil(() => _endAction == null || _endAction.HasFinished());
            myOwner.ToggleSnapToDesiredPosition(true, myOwner.myTransform.position);
            myOwner.ResetConsumableStatPoints(StatType.ACTION_POINTS);
            myOwner.ResetConsumableStatPoints(StatType.ATTACK_POINTS);

            myOwner.EndStep();
        }
    }

    // movement vars
    [Serializable]
    public partial class MovingState : CommonFighterState
    {
        /// <summary>
        /// Set in Enter, either from the "movementAction" parameter or built there. Update, Exit
        /// and Interrupt all read it.
        /// </summary>
        public ActionController MovingActionController { get; private set; }
        public bool IsFlee { get; private set; }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // The Hashtable indexer yields null for a missing key, so no controller is passed. In
            // that case "selectedPoint" must be present, because unboxing a null into HexCoord
            // throws.
            MovingActionController = (ActionController)_parameters["movementAction"];
            HexCoord selectedPoint = new HexCoord(0, 0);
            timeCounter = 0f;
            interrupted = false;

            // A passed controller fixes the destination: its target position is converted to the
            // hex that contains it.
            if (MovingActionController != null)
                selectedPoint = HexCoord.AtPosition(MovingActionController.TargetPosition);
            else
                selectedPoint = (HexCoord)_parameters["selectedPoint"];

            forceMovement = false;
            // "force" and "Flee" are optional and default to false.
            if (_parameters.ContainsKey("force"))
                forceMovement = (bool)_parameters["force"];

            if (_parameters.ContainsKey("Flee"))
                IsFlee = (bool)_parameters["Flee"];
            else
                IsFlee = false;

            HexCoord position = myOwner.GetPoint();

            // When the fighter already stands on the target and the move is not forced, no
            // controller is created and path-end handling runs at once with every flag false.
            if (selectedPoint == position && !forceMovement)
            {
                WhatToDoWhenPathEnds(false, false, false);
            }
            else
            {
                // Snapping stays off during the move and is turned back on in
                // WhatToDoWhenPathEnds.
                myOwner.ToggleSnapToDesiredPosition(false);

                if (MovingActionController == null)
                {
                    AbstractFighter accesibleEnemy = IsMoveThrough(selectedPoint);

                    // Forced movement wins first. Plain movement follows when no enemy lies on the
                    // line, and otherwise the move-through skill targets the enemy that was found.
                    if (forceMovement)
                    {
                        MovingActionController = ActionController.CreateNewActionController<ActionController>(
                                                                    forcedMovementSkill, 0,
                                                                    myOwner, myOwner,
                                                                    selectedPoint.Position3D());

                    } else if (accesibleEnemy == null)
                    {
                        MovingActionController = ActionController.CreateNewActionController<MovementActionController>(
                                                                    defaultMovementSkill, 0,
                                                                    myOwner, myOwner,
                                                                    selectedPoint.Position3D(),
                                                                    new Hashtable() { { "Flee", IsFlee } });
                        // Plain movement starts here. Its callback passes the controller's
                        // movement-points, path and interrupted flags, and it is ignored once the
                        // FSM has left the moving state.
                        MovingActionController.StartExecutingAction(() =>
                        {
                            MovementActionController mac = MovingActionController as MovementActionController;

                            if (myOwner.Fsm.GetCurrentState() == myOwner.movingState)
                                WhatToDoWhenPathEnds(mac.EnoughtMovementPoints, mac.ThereIsPath, mac.Interrupted);
                        });
                    }
                    else
                    {
                        MovingActionController = ActionController.CreateNewActionController<MoveThroughActionController>(
                                                                    moveThroughSkill, 0,
                                                                    myOwner, accesibleEnemy,
                                                                    selectedPoint.Position3D(),
                                                                    new Hashtable() { { "Flee", IsFlee } });
                    }
                }

                // if the movement actioncontroller has not started the action due to the if
                if (!MovingActionController.AlreadyStarted)
                {
                    // Forced, move-through and passed-in controllers that have not started yet
                    // start here. Their completion passes only the interrupted flag, so path-end
                    // handling treats the path as finished.
                    MovingActionController.StartExecutingAction(() =>
                    {
                        WhatToDoWhenPathEnds(false, false, MovingActionController.Interrupted);
                    });
                }
                // MovementStarted is raised for every move that creates or reuses a controller,
                // including passed-in ones.
                if (MovingActionController != null && myOwner.MovementStarted != null)
                    myOwner.MovementStarted(MovingActionController);
            }

           
         
            EnterDone();

        }
        public override void Update()
        {
            base.Update();

            // The counter only runs once the controller has started. Reaching securityTime acts as
            // a timeout: movement points are zeroed and path-end handling is forced with every
            // flag false.
            if (MovingActionController.AlreadyStarted)
            {

                timeCounter += Time.deltaTime;
                if (timeCounter >= securityTime)
                {
                    myOwner.ResetConsumableStatPoints(StatType.MOVEMENT_POINTS);
                    WhatToDoWhenPathEnds(false, false, false);
                }
            }
        }

        // Description: considers which is the next fsm state after movement action end
        // Params:
        // sufficientMovement -> there is enough movement points for next path node in the current movement skill (if there is any pending)
        // path -> there is a path to execute (if it's false there is no more pending nodes)
        private void WhatToDoWhenPathEnds(bool _enoughMovementPoints, bool _path, bool _interrupted)
        {
           
            // Pending path
            if (_enoughMovementPoints && _path)
                return;

            // There is no other path to node and/or not enough movement points to execute left movement: check if there is enemies in range
            myOwner.ToggleSnapToDesiredPosition(true, myOwner.GetPoint().Position3D());

            // Enemies in range are looked up before the branch, although only the non-interrupted
            // branch uses them.
            AbstractFighter[] enemiesInRange = myOwner.GetEnemiesInRange(true);
            // An interrupted move goes to idle only when it is not the owner's turn. The listeners
            // are always told that no fight follows.
            if (_interrupted)
            {
                if (!myOwner.IsMyTurn())
                    ChangeState(myOwner.idleState);
                if (myOwner.OnMovementEnded != null)
                {
                    myOwner.OnMovementEnded(false, myOwner);
                }
            }
            else
            {
                // Example: not interrupted, no path, 0 MP, 1 AP and two enemies in range. The
                // fighter enters the fighting state with those two enemies, and OnMovementEnded
                // receives true. With 0 AP it would call EndStep instead.
                bool hasAP = myOwner.GetConsumableStatPoints(StatType.ATTACK_POINTS) > 0;
                bool hasMP = myOwner.GetConsumableStatPoints(StatType.MOVEMENT_POINTS) > 0;
                if (hasMP && _path)
                    ChangeState(myOwner.selectingTarget);
                else if (hasAP && enemiesInRange.Length > 0)
                    ChangeState(myOwner.fightingState, new Hashtable() { { "enemies", enemiesInRange } });
                else
                {
                    myOwner.EndStep();
                }
                // The event runs after the state change. Its flag depends only on AP and enemies,
                // so it can be true even when selecting target was chosen.
                if (myOwner.OnMovementEnded != null)
                {
                    myOwner.OnMovementEnded(hasAP && (enemiesInRange.Length > 0), myOwner);
                }
            }
        }

        // Description: changes state. Clean step data and movement command
        public override void Exit(FSMState _nextState)
        {
            // Leaving the moving state by any transition cancels an unfinished controller. A
            // finished one is left alone.
            base.Exit(_nextState);
            if (MovingActionController != null)
            {
                if (!MovingActionController.HasFinished())
                    MovingActionController.CancelAction();
            }
        }

        // Description: stops movement and remove actions registered
        public override void Interrupt(ITurnTarget _who)
        {
            base.Interrupt(_who);

            // base.Interrupt runs on every call, but the cancel runs only once per Enter, since
            // Enter resets the flag. ClearCallback removes the completion callback registered on
            // the controller.
            if (interrupted)
                return;

            interrupted = true;
            if (MovingActionController != null)
            {
                MovingActionController.CancelAction();
                MovingActionController.ClearCallback();
            }
        }
        /// <summary>
        /// Returns the first enemy on the straight hex line to the target, or null. Move-through is
        /// only considered when all of these hold: the skill has a controller, the AI has no
        /// priority point, there is no soft order, the A* path has at least three nodes and ends
        /// exactly at the target, and the target is at most 3 hexes away.
        /// </summary>
        private AbstractFighter IsMoveThrough(HexCoord _targetPoint)
        {
            AbstractFighter enemyOnLine = null;

            if (moveThroughSkill.actionController == null)
                return null;

            if (myOwner.MyAI.HasPriorityPointSelected())
                return null;

            if (CombatManager.Instance.SoftOrderSystem.HasOrder(myOwner))
                return null;

            HexPathNode[] path = myOwner.MyGrid.GetAStarPath(myOwner, _targetPoint, Color.blue, 1);

            if (path == null || path.Length < 3)
                return null;


            HexCoord movementPoint = path[path.Length - 1].Location;
            if (_targetPoint != movementPoint)
                return null;
            if (HexCoord.Distance(myOwner.GetPoint(), movementPoint) > 3)
                return null;

            foreach (HexCoord p in HexKit.Line(myOwner.GetPoint(), _targetPoint, false))
            {
                GFFGridCell cell = myOwner.MyGrid.GetCell(p);
                // Passes the opposite of the owner's player flag, so the lookup is for a fighter
                // of the other side. The loop stops at the first one found.
                enemyOnLine = cell.GetFighterIfAny(!myOwner.IsPlayer);
                if (enemyOnLine != null)
                {
                    break;
                }
            }

            return enemyOnLine;
        }
    }

    [Serializable]
    public partial class FightingState : CommonFighterState
    {
        /// <summary>
        /// Reset to false in Enter and Interrupt.
        /// </summary>
        public bool AttacksCoroutineRunning { get; private set; }
        public AbstractFighter[] EnemiesToAttack { get; private set; }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // "enemies" must be an array, because its Length is read right below. MovingState
            // passes it when it switches to fighting.
            enemiesInRange = (AbstractFighter[])_parameters["enemies"];
            attackAction = null;
            counterAttackAction = null;
            pointSelected = false;
            interrupted = false;
            AttacksCoroutineRunning = false;
            EnemiesToAttack = null;

            myOwner.MyGrid.StartSelectingEnemies(enemiesInRange);

            // In manual mode a single enemy is selected at once, and with several the state waits
            // for an enemy cell click. In the auto modes a single enemy is preselected too, and
            // pointSelected is always false at this check. With several enemies and no point, the
            // AI picks the point later.
            if (autoMode == CombatManager.AUTO_MODE.MANUAL)
            {
                if (enemiesInRange.Length == 1)
                {
                    selectedPointToAttack = enemiesInRange[0].GetPoint();
                    pointSelected = true;
                }
                else
                {
                    // Removed in Exit, but not in Interrupt.
                    myOwner.MyGrid.OnEnemyCellClicked += HandleOnCellClicked;
                }
            }
            else if (!pointSelected && enemiesInRange.Length == 1)
            {
                selectedPointToAttack = enemiesInRange[0].GetPoint();
                pointSelected = true;
            }
           
            myOwner.ToggleSnapToDesiredPosition(true, myOwner.myTransform.position);

            // reset internal vars
            alreadyAttacking = false;

            EnterDone();
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            myOwner.MyGrid.OnEnemyCellClicked -= HandleOnCellClicked;

            // Coroutines are left running when moving to pushedState, and are stopped for every
            // other next state.
            if (_nextState != myOwner.pushedState)
                myOwner.StopAllCoroutines();
        }

        // Description: Manage the cease of the state when a player wants to interrupt 
        public override void Interrupt(ITurnTarget _who)
        {
            // Stops every owner coroutine and the rotation. For both the attack and the counter
            // action it resets the block and openToCounter triggers, drops animation callbacks and
            // cancels the action, and only then calls base.Interrupt.
            interrupted = true;

            myOwner.StopAllCoroutines();
            AttacksCoroutineRunning = false;

            myOwner.FighterMovementRotation.Interrupt();

            if (attackAction != null)
            {
                attackAction.Executer.MyAnimator.ResetTrigger(blockAnimatorParameter);
                attackAction.Executer.MyAnimator.ResetTrigger(openToCounter);
                attackAction.Executer.AnimationNotifier.RemoveAllCallbacks();
                attackAction.CancelAction();
            }

            if (counterAttackAction != null)
            {
                counterAttackAction.Executer.MyAnimator.ResetTrigger(blockAnimatorParameter);
                counterAttackAction.Executer.MyAnimator.ResetTrigger(openToCounter);
                counterAttackAction.Executer.AnimationNotifier.RemoveAllCallbacks();
                counterAttackAction.CancelAction();
            }

            base.Interrupt(_who);
        }


        // Description: manages clicked positions of the enemy
        private void HandleOnCellClicked(HexCoord _point)
        {
            // Only records the point. Update uses it on the next frame in manual mode.
            selectedPointToAttack = _point;
            pointSelected = true;

        }

        // Description: select the enemies according auto_mode when the position to attack change. Start attacking enemies on player request
        public override void Update()
        {
            int attackRadius;
            int attackDistance;
            int attackRange;

            base.Update();

            // Set once an attack has been launched from GetEnemiesInAttackArea, so Update stops
            // starting new attacks.
            if (alreadyAttacking)
                return;

            // In manual mode this runs on the first frame after a point is chosen. The call then
            // either launches the attack or returns to selecting target.
            if (pointSelected && autoMode == CombatManager.AUTO_MODE.MANUAL && !alreadyAttacking)
            {
                attackRadius = (int)myOwner.GetStatValue(StatType.ATTACK_RADIUS);
                attackDistance = (int)myOwner.GetStatValue(StatType.ATTACK_DISTANCE);
                attackRange = (int)myOwner.GetStatValue(StatType.ATTACK_RANGE);
                EnemiesToAttack = GetEnemiesInAttackArea(attackRadius, attackDistance, attackRange, pointSelected, selectedPointToAttack);
            }

            // && binds tighter than ||. Semi-auto waits for the right mouse button, while
            // full-auto fires on the first Update. When no point was chosen, pointSelected is
            // passed false so the AI chooses the point.
            if ((autoMode == CombatManager.AUTO_MODE.SEMI_AUTO && Input.GetMouseButtonDown(1) ||
                            autoMode == CombatManager.AUTO_MODE.FULL_AUTO) && !alreadyAttacking)
            {
                // get attack result
                attackRadius = (int)myOwner.GetStatValue(StatType.ATTACK_RADIUS);
                attackDistance = (int)myOwner.GetStatValue(StatType.ATTACK_DISTANCE);
                attackRange = (int)myOwner.GetStatValue(StatType.ATTACK_RANGE);
                EnemiesToAttack = GetEnemiesInAttackArea(attackRadius, attackDistance, attackRange, pointSelected, selectedPointToAttack);
                pointSelected = true;
            }
        }

        // Description: select the enemies able to receive an attack
        public AbstractFighter[] GetEnemiesInAttackArea(int _attackRadius, int _attackDistance, int _attackRange, bool _pointSelected, HexCoord _pointToAtack, bool _startAttacking = true)
        {
            // Clamps the radius to at most 3 and turns a distance of 0 into 1. Example: radius 5
            // and distance 0 become 3 and 1. The range is not clamped.
            if (_attackRadius > 3)
                _attackRadius = 3;

            if (_attackDistance == 0)
                _attackDistance = 1;

            AbstractFighter[] enemiesInAttackArea = null;
            HexCoord pointToAttack;

            if (_pointSelected)
            {
                pointToAttack = _pointToAtack;
            }
            else
            {
                pointToAttack = myOwner.MyAI.SelectBestPointToAttack(_attackRadius, _attackDistance, _attackRange, enemiesInRange, true);
            }
            
            enemiesInAttackArea = myOwner.MyGrid.GetEnemiesInAttackArea(_attackRadius, _attackDistance, pointToAttack, myOwner);

            // The replay tick goes up on every call, including preview calls with _startAttacking
            // false.
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);

            // Preview mode returns the enemies without coloring a cell, changing state or
            // attacking.
            if (!_startAttacking)
                return enemiesInAttackArea;

            // An empty area zeroes the attack points and sends the owner back to selecting target.
            if (enemiesInAttackArea.Length == 0)
            {
                myOwner.ResetConsumableStatPoints(StatType.ATTACK_POINTS);
                myOwner.ChangeStateSelectingTarget();
                return enemiesInAttackArea;
            }

            GFFGridCell cell = myOwner.MyGrid.GetCell(pointToAttack);
            cell.Color = Color.red;

            // Set before turning, so Update cannot start a second attack while the rotation runs.
            // Attack runs in the rotation's callback.
            alreadyAttacking = true;
            myOwner.FighterMovementRotation.LookAtPoint(pointToAttack.Position3D(), false, () =>
            {
                Attack(enemiesInAttackArea);
            });

            return enemiesInAttackArea;
        }

        // Description: starts the coroutine that manages a whole attack to a target
        private void Attack(AbstractFighter[] targets)
        {
			
            // Results line up by index with targets. A target that is behind the owner or grounded
            // takes a BACK attack. Each result is rolled, built, and may be replaced by the
            // OnAttack handler.
            AbstractFighter.AttackResult[] attacksResults = new AbstractFighter.AttackResult[targets.Length];

            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            for (int i = 0; i < targets.Length; i++)
            {
                AbstractFighter target = targets[i];
                AttackTypes attackType = AttackTypes.NORMAL;
                if (target.IsBack(myOwner) || target.IsGrounded())
                {
                    attackType = AttackTypes.BACK;
                }

                int successes = RollDiceForSucceses(myOwner, target, attackType);
                AbstractFighter.AttackResult attackResult = GenerateAttackResult(myOwner, target, successes, attackType);
                if (myOwner.OnAttack != null)
                    attackResult = myOwner.OnAttack(attackResult);
                attacksResults[i] = attackResult;
            }
            // The result coroutine starts only if the fighter is still fighting, which an
            // Interrupt during the rotation prevents. targets is non-empty here because empty
            // areas returned earlier, and targets[0] is passed as the main target.
            if (myOwner.Fsm.GetCurrentState() == myOwner.fightingState)
            {
                myOwner.StartCoroutine(AttackResultCoroutine(attacksResults, targets[0]));

            }
        }

    }

}
