/*
 * Changes the target's damage multiplier while the condition lasts and shows the condition's icon
 * on each attack the target receives; removal unsubscribes and applies a counter-multiplier.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class ArmorBreakConditionAction : AbstractDamageConditionAction
{
	/// <summary>
	/// Set on each apply, so removal and the attack handler use the values of the most recent
	/// application.
	/// </summary>
	float damageMultiplier;
    AbstractFighter target;
    DamageCondition.DamageConditionSerializable condition;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ConditionAppliedAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target)
    {
        damageMultiplier = _condition.GetValue();
        this.target = _target;
        this.condition = _condition;
        _target.OnAttackReceived += _target_OnAttackReceived;
        _target.ModifyDamageMultiplier(damageMultiplier);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ConditionTurnStepAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target)
    {
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void RemoveCondition(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target)
    {
        _target.OnAttackReceived -= _target_OnAttackReceived;
        // Computes 2 minus the applied value: 1.5 gives 0.5, 1.2 gives 0.8, and 1 leaves 1.
        float invertedDamageMultiplier = 1 + (1 - damageMultiplier);
        _target.ModifyDamageMultiplier(invertedDamageMultiplier);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void _target_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        // Relies on the target and condition stored at apply time, not on the attacker passed in.
        GFFLabelManager.Instance.SetNextImageForLabel(target.transform, condition.damageCondition.icon, GFFLabelManager.NextLabelImageType.DAMAGE);
    }
}
