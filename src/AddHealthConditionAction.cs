/*
 * Heals the target once, when the condition is applied, by a fraction of its maximum life; turn
 * steps and removal do nothing.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class AddHealthConditionAction : AbstractDamageConditionAction {


	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void ConditionAppliedAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target){
		// The condition value is a fraction of max life: with maxLife 200 and value 0.25 the
		// target gains 50 life.
		float healthAmount = _target.MyLifeModule.maxLife * _condition.GetValue();
		_target.MyLifeModule.AddLife (healthAmount);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void ConditionTurnStepAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target){
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void RemoveCondition(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target){
		//not needed, just the addition
	}
}
