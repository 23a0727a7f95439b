/*
 * Deals damage to the target on every turn step, scaled by its maximum life; applying and removing
 * the condition do nothing.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class BleedConditionAction : AbstractDamageConditionAction {


	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void ConditionAppliedAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target){
		//nothing to do
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void ConditionTurnStepAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target){
		// With maxLife 200 and value 0.05, each step deals 10 damage, credited to the executer as
		// bleed condition damage.
		float healthAmount = _target.MyLifeModule.maxLife * _condition.GetValue();
		_target.ApplyDamage (_executer, AttackTypes.DAMAGE_CONDITION, healthAmount, false, false, AbstractFighter.HIT_ANIMATIONS.Front, DamageTypes.BLEED, null);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void RemoveCondition(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target){
	}
}
