/*
 * Lets a fighter change a limited number of attacks it receives. StartExecutingAction subscribes
 * to the executer's own attack and counter events and to every opponent's attack event, then loads
 * the charge count from Action.value. Each handler routes matching results through
 * ModifyNextReceivedAttack, which spends charges and rewrites the result's type, damage and
 * push/flee values. When the charges run out, the action ends after the attacker leaves its
 * fighting state. RemoveAction and EndAction detach the handlers.
 */
using System;

using System.Collections.Generic;

using System.Runtime.CompilerServices;

using UnityEngine;

public partial class ModifyNextAttackReceivedAction : ActionController
{
    /// <summary>
    /// An empty array means every attack type is valid; otherwise only the listed types are.
    /// </summary>
    public AttackTypes[] triggerAttackTypes = new AttackTypes[0];
    public AttackTypes newAttackType;
    public float damageMultiplier = 1f;
    public bool consumeOnlyWhenValidAttack;
    public bool modifyIfStuned;
    public bool resetPushedCells;
    public bool resetFleePoints;
    public bool resetDamageModifier;
    public bool showSkillLabelInNextReceivedAttack;
    public ActiveSkillSO skillToCheckError;
    /// <summary>
    /// Remaining charges, set from Action.value on start and on merge. At zero,
    /// ModifyNextReceivedAttack returns false without touching the result.
    /// </summary>
    private int attacksCounter;

    #region ActionController overrides

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);

        Executer.OnCounterReceived += HandleExecuterCounterReceived;

        Executer.OnAttack += HandleExecuterAttack;

        CombatManager.Instance.OnNextRoundConfigured += CombatManager_Instance_OnNextRoundConfigured;

        // Called here and again at the start of each round, so opponents present in later rounds
        // are also hooked.
        SubscribeToEnemiesAttacks(true);

        attacksCounter = (int)Action.value;

        TryPlayAnimHelper(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SubscribeToEnemiesAttacks(bool _subscribe)
    {
        // Opponents are the fighters on the side opposite the executer, chosen by negating
        // IsPlayer.
        AbstractFighter[] opponents = CombatManager.Instance.GetFighters(!Executer.IsPlayer);

        for (int i = 0; i < opponents.Length; i++)
        {
            AbstractFighter opponent = opponents[i];

            // Removing before adding keeps repeated calls from attaching the handler twice; with
            // false it only detaches.
            opponent.OnAttack -= HandleEnemyAttack;

            if (_subscribe)
            {
                opponent.OnAttack += HandleEnemyAttack;
            }
        }
    }

    /** \brief This function is being used to determine if there are any conditions for the current action to be applied and returns them
		*/
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string DoErrorsCheckBeforeApply()
    {
        // Null means the action may be applied.
        string stringToReturn = null;

        if (skillToCheckError)
        {
            ActionController activeSkillIfExist = CombatManager.Instance.SkillsManager.GetActiveSkillIfExist(Executer, Target, skillToCheckError);

            if (activeSkillIfExist)
            {
                string skillName = RebornLocalization.Get(skillToCheckError.nameKey);

                stringToReturn = RebornLocalization.Get("CANT_USE_SKILL_BECAUSE_OF_OTHER", skillName);
            }
        }

        return stringToReturn;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void RemoveAction(bool _manual = false, bool _destroyAuto = true)
    {
        base.RemoveAction(_manual, _destroyAuto);

        // The manager may no longer exist during teardown, so round and enemy unsubscription is
        // skipped then.
        if (CombatManager.Instance)
        {
            CombatManager.Instance.OnNextRoundConfigured -= CombatManager_Instance_OnNextRoundConfigured;

            SubscribeToEnemiesAttacks(false);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void EndAction()
    {
        // The executer's own events are detached only if the action has not already finished.
        if (!HasFinished())
        {
            Executer.OnCounterReceived -= HandleExecuterCounterReceived;
            Executer.OnAttack -= HandleExecuterAttack;
        }

        base.EndAction();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private AbstractFighter.AttackResult HandleExecuterAttack(AbstractFighter.AttackResult _attackResult)
    {
        // The executer's own BLOCK or COUNTER results count as attacks it receives, so they use
        // the same modification path.
        if (_attackResult.attackType == AttackTypes.BLOCK || _attackResult.attackType == AttackTypes.COUNTER)
        {
            if (_attackResult.attacker == Executer)
            {
                bool modified = ModifyNextReceivedAttack(_attackResult);

                // If the modification turned the result into a DODGE, attacker and target are
                // swapped.
                if (modified && _attackResult.attackType == AttackTypes.DODGE)
                {
                    ReverseAttackResult (_attackResult);
                }
            }
        }

        return _attackResult;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private AbstractFighter.AttackResult HandleEnemyAttack(AbstractFighter.AttackResult _attackResult)
    {
        // Enemy attacks are handled here only when they are not BLOCK or COUNTER and they hit the
        // executer.
        if (_attackResult.attackType != AttackTypes.BLOCK && _attackResult.attackType != AttackTypes.COUNTER)
        {
            if (_attackResult.target == Executer)
            {
                bool modified = ModifyNextReceivedAttack(_attackResult);

                // A modified result that became BLOCK is reversed so the executer is treated as
                // the attacker.
                if (modified && _attackResult.attackType == AttackTypes.BLOCK)
                {
                    ReverseAttackResult(_attackResult);
                }
            }
        }

        return _attackResult;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private AbstractFighter.AttackResult HandleExecuterCounterReceived(AbstractFighter.AttackResult _attackResult)
    {
        // Counters aimed at the executer are always offered for modification; a result turned into
        // BLOCK is reversed.
        if (_attackResult.target == Executer)
        {
            bool modified = ModifyNextReceivedAttack(_attackResult);

            if (modified && _attackResult.attackType == AttackTypes.BLOCK)
            {
                ReverseAttackResult(_attackResult);
            }
        }

        return _attackResult;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CombatManager_Instance_OnNextRoundConfigured(bool _gameOver)
    {
        SubscribeToEnemiesAttacks(true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReverseAttackResult(AbstractFighter.AttackResult _attackResult)
    {
        // Swaps attacker and target in place; the handlers return the same object they changed.
        AbstractFighter oldAttacker = _attackResult.attacker;

        _attackResult.attacker = _attackResult.target;
        _attackResult.target = oldAttacker;
    }

    #endregion

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool ModifyNextReceivedAttack(AbstractFighter.AttackResult _attackResult)
    {
        if (attacksCounter <= 0)
        {
            return false;
        }

        bool isValidAttack = IsValidAttackType(_attackResult.attackType);

        // When charges are not limited to valid attacks, any attack spends one, even an invalid
        // one or one received while stunned. Example: 2 charges, invalid attack gives 1 charge and
        // a false return.
        if (!consumeOnlyWhenValidAttack)
        {
            attacksCounter--;
            Refresh();
        }

        // A stunned executer returns false here, skipping both the changes and the end check
        // below.
        if (!modifyIfStuned && Executer.IsConditionActive(DamageTypes.STUN))
        {
            return false;
        }

        if (isValidAttack)
        {
            if (consumeOnlyWhenValidAttack)
            {
                attacksCounter--;
                Refresh();
            }

            // Zero is treated as no replacement type, so the original type is kept.
            if (newAttackType != 0)
            {
                _attackResult.attackType = newAttackType;
            }

            if (resetPushedCells)
            {
                _attackResult.pushedCells = 0;
            }

            if (resetFleePoints)
            {
                _attackResult.fleePoints = 0;
            }

            if (resetDamageModifier)
            {
                _attackResult.damageModifier = 0f;
            }

            // A multiplier of 1 leaves damage unchanged; 0.5 turns 40 into 20.
            _attackResult.damage *= damageMultiplier;

            if (showSkillLabelInNextReceivedAttack)
            {
                SkillScriptableObject skill = context["Skill"] as SkillScriptableObject;
                GFFLabelManager.Instance.SetNextImageForLabel(Executer.transform, skill.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
            }
        }

        // On the last charge the action waits until the attacker's state machine leaves its
        // fighting state, then unhooks this one-time listener and ends the action.
        if (attacksCounter <= 0)
        {
            FSM.ChangeStateHandler onStateChangeHandlerDelegate = null;
            onStateChangeHandlerDelegate = (_oldState, _newState) =>
            {
                if (_oldState == _attackResult.attacker.fightingState)
                {
                    _attackResult.attacker.Fsm.OnStateChange -= onStateChangeHandlerDelegate;
                    EndAction();
                }
            };
            _attackResult.attacker.Fsm.OnStateChange += onStateChangeHandlerDelegate;
        }

        // Returns whether the type was valid, not whether the counter changed.
        return isValidAttack;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsValidAttackType(AttackTypes _attackType)
    {
        bool validAttackType = false;

        //检测触发类型, 如果未设置类型, 则默认允许触发
        if (triggerAttackTypes.Length > 0)
        {
            foreach (AttackTypes attackType in triggerAttackTypes)
            {
                if (attackType == _attackType)
                {
                    validAttackType = true;

                    break;
                }
            }
        }
        else
        {
            validAttackType = true;
        }

        return validAttackType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string GetReadableEffect(bool _positive)
    {
        // Shows the remaining charges whatever the value of _positive.
        return attacksCounter.ToString();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void MergeWith(ActionController _action)
    {
        base.MergeWith(_action);

        // Merging resets the charges to the merged Action.value instead of adding to them.
        attacksCounter = (int)Action.value;
        TryPlayAnimHelper(this);

        Refresh(true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget,
                                             Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int weight = 0;

        // Looks for active instances of this skill on the target.
        List<ActionController> activeSkills = CombatManager.Instance.SkillsManager.GetAllActiveSkills(_target, _activeSkill);

        if (activeSkills != null && activeSkills.Count > 0)
        {
            foreach (ActionController activeSkillActionController in activeSkills)
            {
                ModifyNextAttackReceivedAction thisSkillAction = activeSkillActionController as ModifyNextAttackReceivedAction;

                // If any instance still has charges, the weight is int.MinValue so the AI will not
                // reapply it; otherwise the weight is 0.
                if (thisSkillAction.attacksCounter > 0)
                {
                    weight = int.MinValue;

                    break;
                }
            }
        }

        return weight;
    }
}
