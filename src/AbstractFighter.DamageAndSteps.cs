/*
 * Resolves hits on a fighter and drives the start and end of its turn steps. ApplyDamage scales
 * the damage, rolls any damage conditions, plays hit feedback or enters the death state, shows a
 * label and only then subtracts life. ApplyTrapDamage passes trap hits into it with no attacker.
 * The two result-table methods adjust an AttackResult in place. DoStartStepActions waits for idle,
 * refills movement and attack points, stands a grounded fighter up and then enters target
 * selection. That path relies on the one-shot fields skipMyTurnVolatil and startStepDelayVolatil,
 * which are reset each time they are used.
 */
using GameSparks.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    #region Damage taking methods with it's backend

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ApplyDamage(AbstractFighter _attacker, AttackTypes _type, float _totalDamage, bool _isCritic = false, bool _playHitAnimation = true, HIT_ANIMATIONS _hitAnimation = HIT_ANIMATIONS.Front, DamageTypes _damageType = DamageTypes.NONE, DamageCondition.DamageConditionSerializable _damageConditions = null)
    {
        // Dead fighters ignore every later hit, so no replay tick, event, label or condition
        // follows a killing blow.
        if (IsDead())
            return;

        // The replay tick is counted for every hit on a living fighter, including banners, zero
        // damage and invulnerable targets.
        CombatManager.Instance.ReplayManager.IncrementTickCount(null);

        // Only hits from a real attacker that deal non-zero damage to a vulnerable fighter count
        // in the statistics.
        if (_attacker != null && !MyLifeModule.invulnerable && _totalDamage != 0f)
            MyCombatStatistics.attacksFromFightersReceived++;

        if (OnAttackReceived != null)
            OnAttackReceived(_attacker, _type, _totalDamage);

        // CUANDO EL TARGET ES UN BANNER
        if (IsBanner)
        {
            if (_type != AttackTypes.SKILL && _attacker != null)
                _attacker.endStepState.VolatilLookAtNearestEnemy();

            // Banners take the raw damage, with no multiplier, conditions, animation or death
            // state.
            MyLifeModule.DoDamage(_totalDamage);

            return;
        }

        // Avoid damage multiplications on special cases
        if (_type != AttackTypes.DAMAGE_CONDITION)
        {
            // Damage-condition ticks skip the multiplier so their damage is not scaled a second
            // time.
            _totalDamage *= currentDamageMultiplier;
        }

        bool conditionApplied = false;

        if (!MyLifeModule.invulnerable)
        {
            if (_type != AttackTypes.DAMAGE_CONDITION && _type != AttackTypes.CLIFF)
                Fx.OnHit(_totalDamage);

            // A trap passes a condition with a null attacker, so this branch still runs for it;
            // with no attacker and no condition there is nothing to roll.
            if ((_attacker != null && _type != AttackTypes.DAMAGE_CONDITION) || _damageConditions != null)
            {
                bool isAttackerCondition = _damageConditions == null;

                // With no explicit condition, every damage modifier the attacker has registered is
                // rolled against this target.
                DamageCondition.DamageConditionSerializable[] conditions = isAttackerCondition ? _attacker.GetAllDamageModifiers() : new[] { _damageConditions };

                foreach (DamageCondition.DamageConditionSerializable condition in conditions)
                {
                    if (condition.damageCondition == null || (condition.ignoreAttackTypes != null && condition.ignoreAttackTypes.Length > 0 && Array.Exists(condition.ignoreAttackTypes, x => x == _type))) { continue; }

                    DamageTypes damageType = condition.damageCondition.damageType;

                    // The target's reduction for this damage type weakens the roll, unless the
                    // condition lands on its executer, which uses a neutral 1.
                    float multiplier = !condition.targetIsExecuter ? MyStats.GetDamageReduction(damageType).GetTotalChanceMultiplier() : 1f;

                    bool success;
                    bool critic;
                    int power = MyStats.GetPower(false);
                    // With no attacking fighter, the target's own power stands in on both sides of
                    // the roll.
                    int attackerPower = isAttackerCondition ? _attacker.MyStats.GetPower(false) : power;

                    // A condition applies when the save roll returns false, meaning the save
                    // failed.
                    bool applied = !condition.DoSaveRoll(multiplier, power, attackerPower, out success, out critic);

                    if (applied)
                    {
                        conditionApplied = true;

                        // Self-targeted attacker conditions are placed on the attacker itself,
                        // while all others go on this fighter.
                        if (condition.targetIsExecuter && isAttackerCondition)
                            ConditionController.NewCondition(_attacker, _attacker, condition);
                        else
                            ConditionController.NewCondition(_attacker, this, condition);

                        if (isAttackerCondition)
                        {
                            condition.IncreasesUses();

                            if (condition.MaxUsesReached())
                                _attacker.UnregisterDamageConditions(condition);
                        }
                    }
                    else if (success || critic)
                    {
                        condition.IncreasesUses();

                        if (!condition.targetIsExecuter)
                        {
                            // Noti damage condition when it's taken
                            if (OnConditionMiss != null)
                                OnConditionMiss(condition, success);
                        }
                    }

                    if (isAttackerCondition && condition.MaxUsesReached())
                    {
                        _attacker.UnregisterDamageConditions(condition);
                    }
                }
            }
        }

        // The blocked effect and absorbed event play only when nothing landed, so an applied
        // condition is not shown as a block.
        if (MyLifeModule.invulnerable || _totalDamage == 0f)
        {
            if (!conditionApplied)
            {
                if (OnAttackAbsorved != null)
                    OnAttackAbsorved();

                Fx.OnHitBlocked(true);
            }
        }

        // The survival test runs before DoDamage, using the multiplied damage. For example, 10
        // life and 10 damage leaves 0, which is not above 0, so the fighter dies.
        if (MyLifeModule.currentLife - _totalDamage > 0f)
        {
            if (!IsDead() && _playHitAnimation)
            {
                IDLE_ANIMATIONS idleAnimation = GetIdleAnimation(false);
                MyAnimator.SetInteger(animationSelectionIdleParamater, (int)idleAnimation);

                // The hit trigger is skipped while a memorable death is set, leaving only the idle
                // selection.
                if (MemorableDeathReceiver == MEMORABLE_DEATHS.None)
                {
                    MyAnimator.SetInteger(animationSelectorParameter, (int)_hitAnimation);
                    MyAnimator.SetTrigger(hitAnimatorParameter);
                }
            }
        }
        else
        {
            // The death state receives the killer and attack type, and the label and life loss
            // below still run afterwards.
            Fsm.ChangeState(deathState, new Hashtable { { "who", _attacker }, { "attackType", _type } });
        }

        // The label is hidden only for zero-damage hits where a condition applied, so its own
        // feedback is not covered by a "0".
        if (!conditionApplied || _totalDamage != 0f)
        {
            // Counters are labelled as normal attacks, and the label value is negative to show a
            // loss.
            AttackTypes labelType = _type == AttackTypes.COUNTER ? AttackTypes.NORMAL : _type;
            GFFLabelManager.Instance.ShowDamageLabel(MyTransform, -_totalDamage, labelType, _isCritic, _damageType);
        }

        MyLifeModule.DoDamage(_totalDamage);

        // A hit on a fighter lying down makes it stand up again if it survived.
        if (IsGrounded() && !IsDead())
            groundedState.StandUpAndGoToIdle(null);
    }

    // Used by Traps and WorldEvents (DamageConditions via trigger)
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ApplyTrapDamage(float _totalDamage, DamageCondition.DamageConditionSerializable _conditions, bool _backDamage, AttackTypes attackType, GFFGridCell.CellTypes cellType)
    {
        // AvoidTraps ignores the trap completely, with no event or animation.
        if (AvoidTraps)
            return;

        if (DodgeTrap)
        {
            if (TrapDodged != null)
                TrapDodged();

            // Stay and skill traps give the dodge event only, while any other cell type also plays
            // the trap hit animation.
            switch (cellType)
            {
                case GFFGridCell.CellTypes.TRAP_STAY:
                    break;
                case GFFGridCell.CellTypes.TRAP_SKILL:
                    break;
                default:
                    MyAnimator.SetInteger(animationSelectorParameter, (int)HIT_ANIMATIONS.Hit_Trap);
                    MyAnimator.SetTrigger(hitAnimatorParameter);
                    break;
            }

            return;
        }

        HIT_ANIMATIONS hitAnim = !_backDamage ? HIT_ANIMATIONS.Front : HIT_ANIMATIONS.Back;

        // There is no attacker, so the trap's condition is rolled with the target's own power on
        // both sides.
        ApplyDamage(null, attackType, _totalDamage, false, true, hitAnim, DamageTypes.NONE, _conditions);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ModifyDamageMultiplier(float _multiplier)
    {
        // Multipliers add up as offsets from 1, not as products. For example, 1.0 with 1.5 becomes
        // 1.5, and then with 0.8 becomes 1.3.
        currentDamageMultiplier += _multiplier - 1;
        // Rounding to one decimal stops float drift from piling up over repeated add and remove
        // calls.
        currentDamageMultiplier = (float)Math.Round(currentDamageMultiplier, 1);
    }
    #endregion

    #region Attack/Defense

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HIT_ANIMATIONS GetHitAnimation(AttackResult _attackResult)
    {
        return GetHitAnimation(_attackResult.target, _attackResult.attackType, _attackResult.pushedCells);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HIT_ANIMATIONS GetHitAnimation(AbstractFighter _target, AttackTypes _type, int _pushedCells = 0)
    {
        // Priority runs grounded, then pushed, then pulled, then back, and front is the fallback.
        HIT_ANIMATIONS animation = HIT_ANIMATIONS.Front;
        if (_target.IsGrounded())
        {
            animation = HIT_ANIMATIONS.Ground;
        }
        else if (_pushedCells > 0)
        {
            animation = HIT_ANIMATIONS.Pushed;
        }
        else if (_pushedCells < 0)
        {
            animation = HIT_ANIMATIONS.Pulled;
        }
        else if (_type == AttackTypes.BACK)
        {
            animation = HIT_ANIMATIONS.Back;
        }

        return animation;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual void CheckDefenseResultTable(ref AttackResult _attackResult)
    {
        if (_attackResult.attackType == AttackTypes.DODGE)
        {
            // A dodge swaps the two roles, so the rest of this method judges the reversed
            // exchange.
            AbstractFighter swap = _attackResult.attacker;
            _attackResult.attacker = _attackResult.target;
            _attackResult.target = swap;
        }

        // When the attacker may not hit this target, the result becomes a block with no push.
        if (!_attackResult.attacker.CanAttackTo(_attackResult.target))
        {
            _attackResult.attackType = AttackTypes.BLOCK;
            _attackResult.pushedCells = 0;
        }

        // Modify pushedCells value according to the target push multiplier
        _attackResult.pushedCells = Mathf.FloorToInt(_attackResult.pushedCells * _attackResult.target.GetStatValue(StatType.PUSH_MULTIPLIER));

        if (_attackResult.target.IsGrounded())
        {
            _attackResult.pushedCells = 0;
        }
        // Flee points scale by this fighter's own movement multiplier, not the target's. For
        // example, 2 × 1.5 gives 3.
        float moveMultiplayer = MyStats.GetStat(StatType.MOVEMENT_POINTS).Multiplier;
        _attackResult.fleePoints = Mathf.RoundToInt(_attackResult.fleePoints * moveMultiplayer);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual void CheckAttackResultTable(ref AttackResult _attackResult)
    {
        // Negative successes are clamped to 0 before the damage modifier is derived.
        if (_attackResult.successes < 0)
            _attackResult.successes = 0;

        // Each success over five adds one to the modifier, which never drops below 1. For example,
        // 8 successes give 3, and 4 successes give 1.
        _attackResult.damageModifier = Mathf.Clamp(Mathf.Abs(_attackResult.successes) - 5, 1f, float.MaxValue);

        if (_attackResult.attackType == AttackTypes.COUNTER)
        {
            _attackResult.damageModifier *= _attackResult.attacker.GetStatValue(StatType.COUNTER_DAMAGE_MULTIPLIER);
        }

        _attackResult.pushedCells = Mathf.FloorToInt(_attackResult.pushedCells * _attackResult.target.GetStatValue(StatType.PUSH_MULTIPLIER));

        // A block zeroes damage, push and flee, while a grounded target keeps damage but is pushed
        // only by attacks marked as affecting grounded fighters.
        if (_attackResult.attackType == AttackTypes.BLOCK)
        {
            _attackResult.damageModifier = 0;
            _attackResult.pushedCells = 0;
            _attackResult.fleePoints = 0;
        }
        else if (_attackResult.target.IsGrounded() && !_attackResult.affectsGrounded)
            _attackResult.pushedCells = 0;

        float moveMultiplayer = MyStats.GetStat(StatType.MOVEMENT_POINTS).Multiplier;
        _attackResult.fleePoints = Mathf.RoundToInt(_attackResult.fleePoints * moveMultiplayer);
    }

    #endregion

    #region Start/End Step and Turns Management
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DoStartStepActions(bool _interrupted)
    {
        // Step actions run only while the combat manager is in its combat state.
        if (CombatManager.Instance.Fsm.GetCurrentState() != CombatManager.Instance.combatState)
        {
            return;
        }

        // The skip flag is used up here, so it skips just this one step and sends the fighter
        // straight to EndStep.
        if (skipMyTurnVolatil)
        {
            skipMyTurnVolatil = false;
            EndStep();
            return;
        }

        if (Fsm.GetCurrentState() == idleState)
        {
            DoStartStepActionsFinalCall(_interrupted);
        }
        else
        {
            // The handler must be declared first so the lambda can unsubscribe itself. It then
            // fires once, on the next state change of any kind.
            FSM.ChangeStateHandler onStateChangeHandlerDelegate = null;

            onStateChangeHandlerDelegate = (_oldState, _newState) =>
            {
                DoStartStepActionsFinalCall(_interrupted);
                Fsm.OnStateChange -= onStateChangeHandlerDelegate;
            };

            Fsm.OnStateChange += onStateChangeHandlerDelegate;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void DoStartStepActionsFinalCall(bool _interrupted)
    {
        // An interrupted step keeps its leftover points, while a fresh step clears both pools and
        // refills them to their current stat values.
        if (!_interrupted)
        {
            desiredFixedPosition = MyTransform.position;
            ResetConsumableStatPoints(StatType.MOVEMENT_POINTS);
            ResetConsumableStatPoints(StatType.ATTACK_POINTS);

            int movePoints = (int)GetStatValue(StatType.MOVEMENT_POINTS);
            int attackPoints = (int)GetStatValue(StatType.ATTACK_POINTS);

            ModifyConsumableStatPoints(StatType.MOVEMENT_POINTS, movePoints);
            ModifyConsumableStatPoints(StatType.ATTACK_POINTS, attackPoints);

            DidSomethingOnLastTurnStep = false;
        }

        IDLE_ANIMATIONS idleAnimation = GetIdleAnimation(false);

        if (idleAnimation == IDLE_ANIMATIONS.Ground || groundedState.StandingUp)
        {
            MyAnimator.SetInteger(animationSelectionIdleParamater, (int)IDLE_ANIMATIONS.Idle_Normal);

            // A grounded or rising fighter stands up first, and the delayed start begins only in
            // the stand-up callback.
            groundedState.StandUpAndGoToIdle(() =>
            {
                StartCoroutine(DelayedStartStep(startStepDelayVolatil));
                // The delay applies to one step only and is cleared once it has been used.
                startStepDelayVolatil = 0;
            });
        }
        else
        {
            MyAnimator.SetInteger(animationSelectionIdleParamater, (int)idleAnimation);
            StartCoroutine(DelayedStartStep(startStepDelayVolatil));
            startStepDelayVolatil = 0;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator DelayedStartStep(float _delay)
    {
        float accumT = 0;

        // With a delay of 0 the loop never runs, so target selection starts at once inside
        // StartCoroutine.
        while (accumT < _delay)
        {
            yield return null;
            accumT += Time.deltaTime;
        }

        desiredFixedPosition = MyTransform.position;
        Fsm.ChangeState(selectingTarget, null);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void EndStep()
    {
        // Only the current step owner goes through the end-step state, while any other fighter
        // just returns to idle.
        if (IsMyTurn())
            Fsm.ChangeState(endStepState, null);
        else
            Fsm.ChangeState(idleState, null);
    }
    #endregion

    #region Interactions with other scripts and objects
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public GameObject GetGameObject()
    {
        return gameObject;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool IsMyTurn()
    {
        // This is a reference comparison against the turn manager's step target, cast to a
        // fighter.
        return (this == (AbstractFighter)CombatManager.Instance.TurnsManager.StepTarget);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool SkipMyTurn()
    {
        return IsConditionActive(DamageTypes.STUN);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void InterruptStep(ITurnTarget _who, string reason)
    {
        CommonFighterState state = Fsm.GetCurrentState() as CommonFighterState;

        // The current state is assumed to be a CommonFighterState.
        state.Interrupt(_who);

        // Helpers are interrupted only while they are still moving and alive, and the list is
        // cleared either way so the next step starts empty.
        foreach (AbstractFighter fighter in otherFightersDoingActions)
        {
            if (!fighter.IsDead() && fighter.Fsm.GetCurrentState() == fighter.movingState)
                (fighter.Fsm.GetCurrentState() as CommonFighterState).Interrupt(_who);
        }
        otherFightersDoingActions.Clear();
    }
    #endregion   

    #region Getters
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public float GetInitiative()
    {
        // In development builds a non-zero debug value replaces the stat-based initiative.
        if (Debug.isDebugBuild && debugInitiative != 0)
            return debugInitiative;

        return MyStats.GetStat(StatType.INITIATIVE).GetTotalValue();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool ReadyToStartStep()
    {
        // No step may start while the combat manager is in its last-death state, and otherwise
        // idle or grounded fighters are ready.
        bool isDeadState = CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.lastDeathState;
        bool result;

        if (isDeadState)
        {
            result = false;
        }
        else
        {
            bool isIdleState = Fsm.GetCurrentState() == idleState;
            bool isGrounded = IsGrounded();

            result = isIdleState || isGrounded;
        }

        return result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool IsIdle()
    {
        bool isIdle = false;

        if (MyAnimator != null)
        {
            AnimatorStateInfo stateInfo = MyAnimator.GetCurrentAnimatorStateInfo(0);

            // Idleness is read from the tag of the animator state on base layer 0, not from the
            // fighter's state machine.
            isIdle = stateInfo.tagHash == IDLE_TAG_HASH;
        }

        return isIdle;
    }
    #endregion

    #region Execute Manual Action
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool IsDead()
    {
        return MyLifeModule.IsDead();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool InterruptAndExecuteSkill(SkillScriptableObject _skill, ActionController _action, bool _duplicated)
    {
        bool wasMyTurn = false;

        // The step owner is saved before the interrupt so a change of owner can be detected
        // afterwards.
        AbstractFighter previousStepTarget = CombatManager.Instance.TurnsManager.StepTarget as AbstractFighter;

        CombatManager.Instance.TurnsManager.InterruptCurrentStep(this, "Skill execution");
        Fsm.ChangeState(executeManualAction, new Hashtable { { "action", _action }, { "skill", _skill }, { "duplicated", _duplicated } });

        AbstractFighter stepTarget = (AbstractFighter)CombatManager.Instance.TurnsManager.StepTarget;

        // The previous owner is forced to idle only when it lost the step and is not busy with a
        // skill, already idle or grounded, and the returned true reports that.
        if (previousStepTarget != null && previousStepTarget != stepTarget && !previousStepTarget.IsExecutingASkill() && previousStepTarget.Fsm.GetCurrentState() != previousStepTarget.idleState && previousStepTarget.Fsm.GetCurrentState() != previousStepTarget.groundedState)
        {
            previousStepTarget.ChangeStateToIdle();
            wasMyTurn = true;
        }

        return wasMyTurn;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool IsExecutingASkill()
    {
        return Fsm.GetCurrentState() == executeManualAction;
    }
    #endregion
}
