/*
 * Changes the executer's own attacks before they land, from start until the action ends.
 */
using System;

public class ExtraAttackPassiveAction : PassiveActionController
{
	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);
		Executer.OnPreAttack += HandleOnPreAttack;
	}

	protected override void EndAction()
	{
		if (!HasFinished())
		{
			Executer.OnPreAttack -= HandleOnPreAttack;
		}
		base.EndAction();
	}

	private AbstractFighter.AttackResult HandleOnPreAttack(AbstractFighter.AttackResult _attackResult)
	{
		// Only attacks after the first in a successive run are changed; a counter of 1 or less
		// passes through untouched.
		if (_attackResult.succesiveAttacksCounter > 1)
		{
			if (_attackResult.attackType == AttackTypes.COUNTER)
			{
				// A follow-up counter is downgraded to a block with no damage modifier, push or
				// flee points.
				_attackResult.attackType = AttackTypes.BLOCK;
				_attackResult.damageModifier = 0f;
				_attackResult.pushedCells = 0;
				_attackResult.fleePoints = 0;
			}
			_attackResult.damage *= Action.value;
		}
		return _attackResult;
	}
}
