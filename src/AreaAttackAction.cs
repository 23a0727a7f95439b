/*
 * Resolves a jump skill that hits every enemy fighter on the hex cells around the executer, then
 * either pushes the survivors or knocks them down, depending on configuration. HitAction computes
 * and applies damage per neighbour. For each target put into a pushed or grounded state, it
 * increments a pending counter and subscribes a callback. Those callbacks (the FSM state-change
 * handler, HitGroundCallback and StandUpCallback) decrement the counter and call EndAction once it
 * reaches zero. EvaluateWeightForAI scores the skill for the AI by counting enemies next to the
 * landing cell.
 */
using Settworks.Hexagons;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Jump action type that provokes a spread hit on all enemies in the surrounding cells, pushing or grounding them.
/// </summary>
public class AreaAttackAction : JumpBaseAction
{
    /// <summary>
    /// When true, Action.value is read as the number of cells to push each target and damage is
    /// scaled by damageMultiplier; when false, Action.value itself scales the damage and no push
    /// happens.
    /// </summary>
    public bool actionValueIsPushCells;
    /// <summary>
    /// Only consulted when actionValueIsPushCells is false: surviving targets that are not already
    /// grounded get knocked down.
    /// </summary>
    public bool groundTargets;
    public float damageMultiplier = 1f;
    /// <summary>
    /// Targets still being pushed; the FSM handler decrements it and EndAction runs when it reaches
    /// zero.
    /// </summary>
    private int expectedPushes;
    /// <summary>
    /// Targets knocked down and awaiting their ground callbacks; HitGroundCallback and
    /// StandUpCallback each decrement it.
    /// </summary>
    private int expectedEnemysGrounded;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void InitializeAction(ActionController.SerializableAction _action, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default(Vector3))
    {
        base.InitializeAction(_action, level, _executer, _target, _targetPosition);

        isAreaAttack = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void HitAction()
    {
        HexCoord executerPosition = Executer.GetPoint();
        GFFGrid grid = CombatManager.Instance.Grid;

        // Counted once per activation, not once per target hit.
        Executer.MyCombatStatistics.attacksDone++;

        foreach (HexCoord hexCoord in executerPosition.Neighbors())
        {
            bool isInsideGrid = grid.IsInsideGrid(hexCoord);
            AbstractFighter target;
            if (isInsideGrid)
            {
                GFFGridCell gridCell = grid.GetCell(hexCoord);
                // Looks for a fighter on the side opposite the executer, selected by negating its
                // IsPlayer flag.
                target = gridCell.GetFighterIfAny(!Executer.IsPlayer, null, true);
            }
            else
            {
                target = null;
            }

            if (target != null)
            {
                AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, target, 1, AttackTypes.SKILL);
                int pushedCells = 0;
                // Example: base damage 10 with Action.value 1.5 in damage mode gives 15; in push
                // mode with value 2 and damageMultiplier 1, the target takes 10 and is asked to
                // move 2 cells (the value is truncated to int, so 2.7 also gives 2).
                float expectedDamage = attackResult.damage;
                if (actionValueIsPushCells)
                {
                    pushedCells = (int)Action.value;
                    expectedDamage *= damageMultiplier;
                }
                else
                {
                    expectedDamage *= Action.value;
                }
                attackResult.pushedCells = pushedCells;
                // The result is passed by ref, so the push check below reads pushedCells after
                // this call has had the chance to change it.
                Executer.CheckAttackResultTable(ref attackResult);
                AbstractFighter.HIT_ANIMATIONS hitAnimation = Executer.GetHitAnimation(target, AttackTypes.SKILL, pushedCells);
                // Targets turn toward the action's TargetPosition rather than toward the executer.
                target.FighterMovementRotation.LookAtPoint(TargetPosition);

                target.ApplyDamage(Executer, attackResult.attackType, expectedDamage, false, true, hitAnimation);
                if (actionValueIsPushCells)
                {
                    // Dead targets or a zero push count skip the push, so nothing waits on them.
                    if (!target.IsDead() && attackResult.pushedCells > 0)
                    {
                        target.ChangeStateToPush(attackResult);
                        expectedPushes++;
                        if (actionValueIsPushCells)
                        {
                            // The handler removes itself from this fighter once the push finishes,
                            // so each subscription pairs with one increment of expectedPushes.
                            target.Fsm.OnStateChange += Target_Fsm_OnStateChangeForPushAction;
                        }
                    }
                    // Ends the action when no push is pending at this point of the loop.
                    if (!actionValueIsPushCells || expectedPushes == 0)
                    {
                        EndAction();
                    }

                    // Push mode never reaches the grounding logic below.
                    continue;
                }
                bool targetFightersNotDied = !target.IsDead();
                if (targetFightersNotDied && groundTargets)
                {
                    // A target whose turn comes next while the turn order is interrupted loses
                    // that turn, and a label is shown over it.
                    if (CombatManager.Instance.TurnsManager.IAmTheNext(target) && CombatManager.Instance.TurnsManager.Interrupted)
                    {
                        target.SkipNextTurn();
                        GFFLabelManager.Instance.ShowInterrumptedLabel(target.MyTransform);
                    }
                    // Already grounded targets are neither counted nor given callbacks; the action
                    // ends here if no other fall is pending.
                    if (target.IsGrounded())
                    {
                        if (expectedEnemysGrounded == 0)
                        {
                            EndAction();
                        }
                        
                        continue;
                    }

                    target.ChangeStatusToGround();
                    expectedEnemysGrounded++;

                    // Both callbacks are registered for each grounded target, and each one
                    // decrements expectedEnemysGrounded.
                    target.AnimationNotifier.RegistreHitGroundCallback(HitGroundCallback);
                    target.AnimationNotifier.RegisterStandUpCallback(StandUpCallback);
                }
                else
                {
                    // Dead targets, or hits with grounding off, end the action unless earlier
                    // targets are still falling.
                    if (!groundTargets || expectedEnemysGrounded == 0)
                    {
                        EndAction();
                    }
                }
            }
        }
    }


    // Called in OnStateChange
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Target_Fsm_OnStateChangeForPushAction(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        // Two transitions count as a finished push: leaving PushedState, or going from
        // EndStepState to IdleState. In either case the handler unsubscribes from that fighter and
        // releases one pending push.
        if (_oldState.GetType() == typeof(AbstractFighter.PushedState))
        {
            AbstractFighter oldFighter = _oldState.owner as AbstractFighter;
            oldFighter.Fsm.OnStateChange -= Target_Fsm_OnStateChangeForPushAction;
            expectedPushes--;
            // The last finished push ends the action.
            if (expectedPushes == 0)
            {
                EndAction();
            }
        }
        else
        {
            if (_oldState.GetType() == typeof(AbstractFighter.EndStepState) && _newState.GetType() == typeof(AbstractFighter.IdleState))
            {
                AbstractFighter oldFighter = _oldState.owner as AbstractFighter;
                oldFighter.Fsm.OnStateChange -= Target_Fsm_OnStateChangeForPushAction;
                expectedPushes--;

                if (expectedPushes == 0)
                {
                    EndAction();
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HitGroundCallback()
    {
        // Ends the action once the count returns to zero.
        expectedEnemysGrounded--;
        if (expectedEnemysGrounded == 0)
        {
            EndAction();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void StandUpCallback()
    {
        // Same countdown as HitGroundCallback, triggered when the fighter stands up.
        expectedEnemysGrounded--;
        if (expectedEnemysGrounded == 0)
        {
            EndAction();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int evaluation;

        bool IsInrange = false;
        // Neighbours are counted around this landing cell, not around the executer's current cell.
        HexCoord attackPosition = GetValidAttackPosition(_executer, _target, _position, out IsInrange);

        if (!IsInrange)
        {
            // Out-of-range positions get a near-minimum score.
            evaluation = int.MinValue + 1;
        }
        else
        {
            GFFGrid grid = CombatManager.Instance.Grid;
            int possibleTargetsAround = 0;
            IEnumerable<HexCoord> neighbors = attackPosition.Neighbors();
            foreach (HexCoord neighbor in neighbors)
            {
                bool isValidCell = false;
                if (grid.IsInsideGrid(neighbor))
                {
                    GFFGridCell gridCell = grid.GetCell(neighbor);
                    AbstractFighter target = gridCell.GetFighterIfAny(!_executer.IsPlayer, null, false);
                    if (target != null)
                    {
                        isValidCell = true;
                        if (actionValueIsPushCells)
                        {
                            // In push mode a neighbour counts only if its PUSH_MULTIPLIER stat is
                            // non-zero or its life percentage is under 0.1.
                            float value = target.GetStatValue(StatType.PUSH_MULTIPLIER); ;
                            if (value != 0)
                            {
                                isValidCell = true;
                            }
                            else
                            {
                                isValidCell = target.MyLifeModule.GetPercentage() < .1f; // Only valid if the target has low health
                            }
                        }
                    }
                }
                if (isValidCell)
                {
                    possibleTargetsAround++;
                }
            }
            // Fighters returned for the opposite side across the field; only their count is used,
            // compared against 2 below.
            AbstractFighter[] potentialTargets = CombatManager.Instance.GetFighters(!_executer.IsPlayer, null, false, true);
            if (possibleTargetsAround == 1)
            {
                evaluation = (int)EvaluateResult.VALID;
            }
            else if (possibleTargetsAround == 2)
            {
                // Two adjacent targets score VERY_HIGH when exactly two such fighters exist
                // overall, otherwise HIGHER; for example, two adjacent out of five gives HIGHER.
                evaluation = potentialTargets.Length != 2 ? (int)EvaluateResult.HIGHER : (int)EvaluateResult.VERY_HIGH;
            }
            else if(possibleTargetsAround >= 3)
            {
                evaluation = (int)EvaluateResult.VERY_HIGH;

            }
            else // Zero
            {
                // Finding no neighbour still scores VALID, the same as finding one.
                evaluation = (int)EvaluateResult.VALID;
            }
        }

        return evaluation;
    }
}
