/*
 * Three fighter turn-step states are defined here. Idle keeps the fighter snapped to its position
 * and, for non-player fighters, turns it toward the nearest enemy as fighters join or leave
 * combat. SelectingTarget picks a destination cell or an enemy, either from grid clicks in manual
 * mode or from the fighter's AI otherwise, and then hands off to the moving or fighting state or
 * ends the step. EndStep resets per-step points, picks a facing cell, and on exit reports the end
 * of the step to the turns manager unless it was interrupted. Each state subscribes to grid or
 * combat events in Enter or on input and removes those subscriptions on exit or after the first
 * click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;
using UnityEngine.AI;
using static FSM;

//---------------------------------------------------------------------

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    //---------------------------------------------------------------------

	[System.Serializable]
	public partial class IdleState : CommonFighterState
    {
        //---------------------------------------------------------------------

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Pins the fighter to its stored fixed position for the whole time it stays idle.
            myOwner.ToggleSnapToDesiredPosition(true, myOwner.desiredFixedPosition);

            if (myOwner.OnReadyToStartStep != null) myOwner.OnReadyToStartStep.Invoke(myOwner, null);

            if (!myOwner.IsPlayer)
            {
                // The same handler is attached to both the added and removed events, so any change
                // in the roster re-aims the fighter. Exit must remove exactly these three
                // subscriptions, or re-entering idle would attach the handlers a second time.
                CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;
                CombatManager.Instance.OnFighterRemoved += HandleOnFighterAdded;
                CombatManager.OnCombatStarted += CombatManager_OnCombatStarted;
            }

            // Clears any pending forceIdle trigger so that it does not fire again after idle has
            // already been reached.
            myOwner.MyAnimator.ResetTrigger("forceIdle");
            EnterDone();
        }

        //---------------------------------------------------------------------

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            if (!myOwner.IsPlayer)
            {
                CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
                CombatManager.Instance.OnFighterRemoved -= HandleOnFighterAdded;
                CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;
            }
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// While idle, A.I Fighter's look at the nearest enemy whenever
        /// a fighter of the other side is added or removed
        /// </summary>
        /// <param name="_addedFighter"></param>
        /// <param name="_isPlayer"></param>
        private void HandleOnFighterAdded(AbstractFighter _addedFighter, bool _isPlayer)
        {
            // Guards against the event arriving after the owner is gone.
            if (myOwner == null) return;
            // Only a fighter from the opposing side changes which enemy is nearest, so same-side
            // changes are ignored.
            if (_addedFighter.IsPlayer == myOwner.IsPlayer) return;
            AbstractFighter l_enemy = myOwner.MyGrid.GetNearestEnemy(myOwner);
            if (l_enemy != null)
            {
                // Both body rotation and IK aim are pointed at the enemy, so head and body stay in
                // agreement.
                myOwner.FighterMovementRotation.LookAtPoint(l_enemy.transform.position);
                myOwner.MyIk.SetTarget(l_enemy.transform);
            }
        }

        //---------------------------------------------------------------------

        void CombatManager_OnCombatStarted(CombatManager _combatManager)
        {
            // Applies the pending look rotation at once when combat starts instead of letting it
            // turn gradually.
            myOwner.FighterMovementRotation.RotateInmediately();
        }
    }

    //---------------------------------------------------------------------

	[System.Serializable]
	public partial class SelectingTarget : CommonFighterState
    {
        //---------------------------------------------------------------------

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Clears the selection left from the previous step, so Update does not act on a stale
            // point before a new one is chosen.
            selectedPoint = HexCoord.origin;
            pointSelected = false;

            var l_enemies = CombatManager.Instance.GetFighters(!myOwner.IsPlayer, null);
            int l_movementPoints = myOwner.GetConsumableStatPoints(StatType.MOVEMENT_POINTS);
            int l_attackPoints = myOwner.GetConsumableStatPoints(StatType.ATTACK_POINTS);

            // Only if we have movement points, attack points, or enemies to check
            // should we do a movement/action step; otherwise, we should just
            // end the turn immediately.
            if (l_movementPoints <= 0 && l_attackPoints <= 0 || l_enemies.Length == 0)
            {
                // Because && binds tighter than ||, the step ends when both point pools are empty
                // or when there are no enemies at all. For example, 0 movement, 2 attack and 3
                // enemies continues, while 5 movement and 0 enemies ends.
                EnterDone();
                myOwner.EndStep();
                return;
            }

            // This stat is passed as the extra cost of cells next to enemies, both to the grid
            // highlight and to the AI search.
            int l_attackCost = (int)myOwner.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST);

            // A manual position set through SetManualPosition is used once and then cleared.
            // Setting pointSelected lets Update start the move without any AI search.
            if (m_manualPositionMode)
            {
                m_manualPositionMode = false;
                pointSelected = true;
                selectedPoint = m_manualPositionLocation;
                return;
            }

            switch (autoMode)
            {
                case CombatManager.AUTO_MODE.MANUAL:
                {
                    // Highlights the cells reachable with the current movement points. The click
                    // handlers then fill selectedPoint, and Update reacts once pointSelected
                    // becomes true.
                    myOwner.MyGrid.StartSelectingCell(myOwner, l_movementPoints, Color.green * 0.5f, l_attackCost, false);
                    myOwner.MyGrid.OnCellClicked += HandleOnCellClicked;

                    myOwner.MyGrid.StartSelectingEnemies(l_enemies);
                    myOwner.MyGrid.OnEnemyCellClicked += HandleOnEnemyCellClicked;

                    EnterDone();
                    return;
                }
                default:

                    AbstractFighter l_priorityEnemy = null;
                    if (myOwner.MyAI.GetPriorityEnemyIfSet() != null)
                    {
                        l_priorityEnemy = myOwner.MyAI.GetPriorityEnemyIfSet();
                    }

                    // A point passed in by the caller takes precedence over the AI search below.
                    if (_parameters != null && _parameters.ContainsKey(SELECTED_POINT_PARAM))
                    {
                        selectedPoint = (HexCoord)_parameters[SELECTED_POINT_PARAM];
                        pointSelected = true;
                    }

                    bool l_selectedEnemy = false;
                    // With no attack points left, the AI is told to stop rather than to look for
                    // an attack.
                    bool l_stop = l_attackPoints == 0;

                    if (pointSelected)
                    {
                        EnterDone();
                        return;
                    }

                    // GetTargetCell writes selectedPoint, the priority enemy and the
                    // enemy-selected flag through ref. A true result with an enemy chosen means
                    // attack from where the fighter stands; otherwise the point is a move
                    // destination.
                    if (myOwner.MyAI.GetTargetCell(l_movementPoints, l_attackCost, l_stop, false, ref selectedPoint, ref l_priorityEnemy, ref l_selectedEnemy, null))
                    {
                        if (l_selectedEnemy)
                        {
                            EnterDone();
                            GoToFightingIfPossible(l_attackPoints);
                        }
                        else
                        {
                            pointSelected = true;
                        // Keeps the enemy the AI targeted so that later states know whom this move
                        // is aimed at.
                        myOwner.SelectedEnemy = l_priorityEnemy;
                            EnterDone();

                        }
                    }
                    else
                    {
                        // No usable target was found, so the fighter attacks if an enemy is
                        // already in range, or else ends the step.
                        EnterDone();
                        GoToFightingIfPossible(l_attackPoints);
                    }

                    return;
            }
        }

        //---------------------------------------------------------------------

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            // Only leaving toward a move or an attack counts as having acted during this step.
            if(_nextState == myOwner.movingState || _nextState == myOwner.fightingState)
                myOwner.DidSomethingOnLastTurnStep = true;

            selectedPoint = new HexCoord();
        }

        //---------------------------------------------------------------------

        void GoToFightingIfPossible(int _attackPoints)
        {
            int l_attackRange;
            // This stays null when there are no attack points, which sends control to EndStep
            // below.
            AbstractFighter[] l_enemies = null;

            if (_attackPoints > 0)
            {
                l_attackRange = (int)myOwner.GetStatValue(StatType.ATTACK_RANGE);
                l_enemies = myOwner.MyGrid.InAttackRange(myOwner, l_attackRange, myOwner.IsPlayer, true);
            }

            // A stunned fighter cannot attack even when enemies are in range.
            bool l_stun = myOwner.IsConditionActive(DamageTypes.STUN);

            if (l_enemies != null && l_enemies.Length > 0 && !l_stun)
            {
                Hashtable l_parameters = new Hashtable();

                // The fighting state receives the enemies under the "enemies" key.
                l_parameters.Add("enemies", l_enemies);
                ChangeState(myOwner.fightingState, l_parameters);
            }
            else
            {
                myOwner.EndStep();
            }
        }

        //---------------------------------------------------------------------

        void GoToMoving(HexCoord _selectedPoint)
        {
            // Stun also blocks movement, and in that case the step simply ends.
            if (!myOwner.IsConditionActive(DamageTypes.STUN))
            {
                Hashtable l_parameters = new Hashtable();

                l_parameters.Add("selectedPoint", _selectedPoint);

                ChangeState(myOwner.movingState, l_parameters);
            }
            else
            {
                myOwner.EndStep();
            }
        }

        //---------------------------------------------------------------------

        void HandleOnCellClicked(HexCoord _cell)
        {
            // Unsubscribes first so that only the first click counts and the grid highlight is
            // cleared.
            UnsuscribeFromGrid();
            selectedPoint = _cell;
            pointSelected = true;

            // If the player has selected their current location, go to idle instead
            // of moving.
            if (selectedPoint == myOwner.GetPoint())
            {
                ChangeState(myOwner.idleState);
                myOwner.EndStep();
            }
        }

        //---------------------------------------------------------------------

        void HandleOnEnemyCellClicked(HexCoord _cell)
        {
            UnsuscribeFromGrid();
            selectedPoint = _cell;
            pointSelected = true;
            // Only enemies currently inside attack range can be attacked directly by clicking
            // them.
            int l_attackRange = (int)myOwner.GetStatValue(StatType.ATTACK_RANGE);
            AbstractFighter[] l_enemies = myOwner.MyGrid.InAttackRange(myOwner, l_attackRange, myOwner.IsPlayer, true);

            // When no in-range enemy stands on the clicked cell, the loop falls through with
            // pointSelected set, so Update sends the fighter moving toward that cell.
            for (int i = 0; i < l_enemies.Length; i++)
            {
                AbstractFighter l_enemy = l_enemies[i];
                if (l_enemy.GetPoint() == _cell)
                {
                    Hashtable l_parameters = new Hashtable();

                    l_parameters.Add("enemies", new AbstractFighter[] { l_enemy });
                    ChangeState(myOwner.fightingState, l_parameters);
                    return;
                }
            }
        }

        //---------------------------------------------------------------------

        void UnsuscribeFromGrid()
        {
            myOwner.MyGrid.ClearColor();
            myOwner.MyGrid.OnCellClicked -= HandleOnCellClicked;
            myOwner.MyGrid.OnEnemyCellClicked -= HandleOnEnemyCellClicked;
        }

        //---------------------------------------------------------------------

        public void SetManualPosition(HexCoord manualLocation)
        {
            // Read and cleared by the next Enter of this state. The selected enemy is cleared
            // because a forced position has no target.
            m_manualPositionMode = true;
            m_manualPositionLocation = manualLocation;
            myOwner.SelectedEnemy = null;
        }

        //---------------------------------------------------------------------

        public override void Update()
        {
            base.Update();

            // In manual mode a click is enough to start the move. Semi-auto also needs a
            // right-click press, while full-auto moves as soon as a point exists.
            if (autoMode == CombatManager.AUTO_MODE.MANUAL)
            {
                if (pointSelected)
                {
                    GoToMoving(selectedPoint);
                }
            }
            else if ((autoMode == CombatManager.AUTO_MODE.SEMI_AUTO && Input.GetMouseButtonDown(1) || autoMode == CombatManager.AUTO_MODE.FULL_AUTO) && pointSelected)
            {
                GoToMoving(selectedPoint);
            }
        }
    }

    //---------------------------------------------------------------------

    [System.Serializable]
	public partial class EndStepState : CommonFighterState
    {
        //---------------------------------------------------------------------

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Each completed step advances the replay tick count by one.
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);

            selectedPoint = HexCoord.origin;
            pointSelected = false;
            interrupted = false;
            myOwner.MyLifeModule.invulnerable = false;
            // Refills attack and movement points so the next step starts with a full allowance.
            myOwner.ResetConsumableStatPoints(StatType.ATTACK_POINTS);
            myOwner.ResetConsumableStatPoints(StatType.MOVEMENT_POINTS);

            // A facing choice is made only right after a move or when VolatilLookAtNearestEnemy
            // was requested. Otherwise the state waits and then returns to idle on its own.
            if (fsm.GetPreviousState() == myOwner.movingState || m_volatilLookAtNearestEnemy)
            {
                if (autoMode == CombatManager.AUTO_MODE.MANUAL)
                {
                    // In manual mode the player picks a cell at range 1 to face. The final flag
                    // passed here differs from the one used for movement selection.
                    myOwner.MyGrid.StartSelectingCell(myOwner, 1, Color.yellow, 1, true);
                    myOwner.MyGrid.OnCellClicked += HandleOnCellClicked;
                }
                else
                {
                    AbstractFighter l_priorityEnemy = myOwner.MyAI.GetPriorityEnemyIfSet();
                    AbstractFighter l_enemyToFace = null;

                    // Banner fighters are never chosen as the cell to face, so the nearest enemy
                    // that is not ignored is used instead.
                    if(l_priorityEnemy != null && !l_priorityEnemy.IsBanner)
                    {
                        l_enemyToFace = l_priorityEnemy;
                    }
                    else
                    {
                        l_enemyToFace = myOwner.MyAI.GetNearestEnemyExludingIgnoredOnes(CombatManager.Instance.GetFighters(!myOwner.IsPlayer, null));
                    }

                    if (l_enemyToFace != null)
                    {
                        selectedPoint = l_enemyToFace.GetPoint();
                    }
                    else
                    {
                        // With no enemy to face, the fighter's own cell is selected, so
                        // pointSelected is still set and Update can leave this state.
                        selectedPoint = myOwner.GetPoint();
                    }

                    pointSelected = true;
                }

                EnterDone();
            }
            else
            {
                EnterDone();
                // The coroutine runs on the owner MonoBehaviour, because this state object cannot
                // start coroutines itself.
                myOwner.StartCoroutine(DelayedGoToIdle());
            }
        }

        //---------------------------------------------------------------------

        private IEnumerator DelayedGoToIdle()
        {
            // Waits at least one frame before checking, then keeps polling until the fighter
            // reports idle.
            yield return new WaitForEndOfFrame();

            while (!myOwner.IsIdle())
            {
                yield return new WaitForEndOfFrame();
            }

            // Another transition may have happened while waiting, so idle is entered only if this
            // state is still current.
            if (myOwner.Fsm.GetCurrentState() == myOwner.endStepState)
            {
                ChangeState(myOwner.idleState);
            }
        }

        //---------------------------------------------------------------------

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            // Removes the facing-click handler that may have been added in manual mode.
            UnsuscribeFromGrid();

            if (pointSelected)
            {
                Vector3 destination = myOwner.MyGrid.GetPosition(selectedPoint);
                Vector3 currentPosition = myOwner.MyTransform.position;
                // The target is flattened to the fighter's own height so that the turn is purely
                // horizontal.
                destination.y = currentPosition.y;
                myOwner.FighterMovementRotation.LookAtPoint(destination, true);
            }

            // An interrupted step does not report its end to the turns manager.
            if (!interrupted)
            {
                CombatManager.Instance.TurnsManager.EndStep(myOwner);
            }

            myOwner.otherFightersDoingActions.Clear();
            // The look request is one-shot and is cleared whatever path led here.
            m_volatilLookAtNearestEnemy = false;
        }

        //---------------------------------------------------------------------

        public override void Interrupt(ITurnTarget _who)
        {
            base.Interrupt(_who);

            // Stops Update from changing state and makes Exit skip the turns-manager notification.
            interrupted = true;
        }

        //---------------------------------------------------------------------

        public override void Update()
        {
            base.Update();

            if (interrupted)
            {
                return;
            }

            // Same input rules as SelectingTarget: manual mode needs only a selected cell,
            // semi-auto also needs a right-click, and full-auto proceeds at once.
            if (autoMode == CombatManager.AUTO_MODE.MANUAL && pointSelected)
            {
                ChangeState(myOwner.idleState);
            }
            else if ((autoMode == CombatManager.AUTO_MODE.SEMI_AUTO && Input.GetMouseButtonDown(1) || autoMode == CombatManager.AUTO_MODE.FULL_AUTO) && pointSelected)
            {
                ChangeState(myOwner.idleState);
            }
        }

        //---------------------------------------------------------------------

        void HandleOnCellClicked(HexCoord _hexCord)
        {
            // Clicking the fighter's own cell is ignored, since that gives no direction to face.
            if (_hexCord != myOwner.GetPoint())
            {
                pointSelected = true;
                selectedPoint = _hexCord;
            }
        }

        //---------------------------------------------------------------------

        void UnsuscribeFromGrid()
        {
            myOwner.MyGrid.OnCellClicked -= HandleOnCellClicked;
        }

        //---------------------------------------------------------------------

        public void VolatilLookAtNearestEnemy()
        {
            // The next Enter of this state then picks a facing cell even if the fighter did not
            // move, and Exit clears the flag again.
            m_volatilLookAtNearestEnemy = true;
        }
    }
}
