/*
 * Applies a damage condition to the executer's opponent, lasting Action.value turns. Each combat
 * start hooks the executer's OnAttack. If an attack had successes and hit the executer, the
 * attacker receives the condition. If it had none and the executer made it, the target receives
 * the condition. In both cases the attack type must be in the filter. Blocks made by the
 * executer's own auto-block passive also apply the condition. ApplyCondition skips an AttackResult
 * instance it has already handled, so a result seen through both routes counts once.
 */
using System;
using UnityEngine;

public partial class ApplyConditionOnAttackReceivedPassiveAction : PassiveActionController
{
    [SerializeField] private DamageCondition.DamageConditionSerializable m_damageConditionToApply;
    [SerializeField] private System.Collections.Generic.List<AttackTypes> m_attackTypesFilter = new System.Collections.Generic.List<AttackTypes>();
    [SerializeField] private GameObject m_particles;
    [SerializeField] private SlotType m_slotToSpawnParticles;
    /// <summary>
    /// A copy of the serialized condition made at each start, with time replaced by Action.value.
    /// The serialized field itself is never changed.
    /// </summary>
    private DamageCondition.DamageConditionSerializable m_modifiedDamageCondition;
    /// <summary>
    /// Compared by reference, not by value, to spot the same result arriving twice.
    /// </summary>
    private AbstractFighter.AttackResult lastAttackedResult;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Subscribed in Awake rather than at start, so block triggers are heard for the whole life
        // of the object. It is removed in OnDestroy.
        AutoBlockOrDodgeNextAttackPassiveAction.AutoBlockTriggered += OnAutoBlockSkillTriggered;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    // Desuscribimos los delegados
    private void OnDestroy()
    {
        CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;
        AutoBlockOrDodgeNextAttackPassiveAction.AutoBlockTriggered -= OnAutoBlockSkillTriggered;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);
        ParticleSystemManager.Instance.CacheParticleSystem(m_particles);
        //CALLBACK
        CombatManager.OnCombatStarted += CombatManager_OnCombatStarted;
        //CALLBACK
        CombatManager.Instance.OnShowingResults += OnShowingResults;
        m_modifiedDamageCondition = m_damageConditionToApply.Copy();
        // The cast truncates: a value of 2.7 gives a time of 2.
        m_modifiedDamageCondition.time = (int)Action.value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CombatManager_OnCombatStarted(CombatManager combatManager)
    {
        // Attached at each combat start and detached in OnShowingResults, so the handler does not
        // stay on the executer between combats.
        Executer.OnAttack += OnEnemyAttack;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private AbstractFighter.AttackResult OnEnemyAttack(AbstractFighter.AttackResult attackResult)
    {
        AbstractFighter target = null;
        bool isConditionTriggered = false;
        if (attackResult.successes > 0)
        {
            isConditionTriggered = attackResult.target == Executer;
            target = attackResult.attacker;
        }
        else
        {
            isConditionTriggered = attackResult.attacker == Executer;
            target = attackResult.target;
        }
        // An attack type missing from the filter list never applies the condition through this
        // route. An empty list disables this route entirely.
        if (isConditionTriggered && m_attackTypesFilter.Contains(attackResult.attackType))
            ApplyCondition(target, attackResult);
        // The result is returned unchanged, so this handler only observes the attack.
        return attackResult;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnAutoBlockSkillTriggered(AutoBlockOrDodgeNextAttackPassiveAction action, AbstractFighter.AttackResult attackResult)
    {
        // Only blocks by this passive's own executer count. The other fighter in the result
        // receives the condition, whichever role the executer had.
        if (action.Executer != Executer)
            return;
        if (attackResult.attackType != AttackTypes.BLOCK)
            return;
        AbstractFighter target = attackResult.attacker == Executer ? attackResult.target : attackResult.attacker;
        ApplyCondition(target, attackResult);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ApplyCondition(AbstractFighter enemy, AbstractFighter.AttackResult attackResult)
    {
        if (!ReferenceEquals(lastAttackedResult, attackResult))
        {
            lastAttackedResult = attackResult;
            Sprite skillIcon = this.PassiveSkillSO.spriteIcon;
            GFFLabelManager.Instance.SetNextImageForLabel(Executer.transform, skillIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
            // Particles appear at the executer's equipment anchor for the configured slot, not on
            // the enemy.
            Transform slotTransform = Executer.Equipment.GetItemAnchor(m_slotToSpawnParticles);
            ParticleSystemManager.Instance.Emit(m_particles, slotTransform.position);
            // A zero-damage skill hit whose only effect is carrying the condition. If no copy
            // exists yet, it falls back to the serialized condition.
            enemy.ApplyDamage(Executer, AttackTypes.SKILL, 0, false, false, AbstractFighter.HIT_ANIMATIONS.Front, DamageTypes.NONE, m_modifiedDamageCondition ?? m_damageConditionToApply);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnShowingResults(MatchResult _matchResult, float _animationTime)
    {
        Executer.OnAttack -= OnEnemyAttack;
    }
}
