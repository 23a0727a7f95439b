/*
 * Listens for attacks received by the executing fighter through a handler with an empty body, from
 * start until the action ends; the subscription is removed only if the action has not already
 * finished.
 */
using System;

public class CounterAttackPassiveAction : PassiveActionController
{
	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);
		Executer.OnAttackReceived += HandleOnAttackReceived;
	}

	protected override void EndAction()
	{
		if (!HasFinished())
		{
			Executer.OnAttackReceived -= HandleOnAttackReceived;
		}
		base.EndAction();
	}

	private void HandleOnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
	{
	}
}
