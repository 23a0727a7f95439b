/*
 * Base for damage condition behaviours, with hooks for when a condition is applied to a target,
 * for each turn step, and for its removal.
 */
using UnityEngine;

public abstract class AbstractDamageConditionAction : MonoBehaviour {

	public abstract void ConditionAppliedAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target);

	public abstract void ConditionTurnStepAction(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target);

	public abstract void RemoveCondition(DamageCondition.DamageConditionSerializable _condition, AbstractFighter _executer, AbstractFighter _target);

}
