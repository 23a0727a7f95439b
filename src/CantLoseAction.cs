/*
 * Softens hits on a player-side target, using a curve keyed by the target's life fraction. It runs
 * on the owner's pre-attack and on counters received by opposing fighters added later.
 */
using System;
using UnityEngine;

public partial class CantLoseAction : PassiveActionController
{
    public AnimationCurve damageReductionbyLifePercentage = new AnimationCurve();

	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);
		Executer.OnPreAttack += HandleOnPreAttack;
		CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;
	}

	private void HandleOnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
	{
		// Only fighters on the side opposite the owner get the handler.
		if (_isPlayer != Executer.IsPlayer)
			_fighter.OnCounterReceived += HandleOnPreAttack;
	}

	private AbstractFighter.AttackResult HandleOnPreAttack(AbstractFighter.AttackResult _attackResult)
	{
		if (!_attackResult.target.IsPlayer)
			return _attackResult;
		float lifeLeftPerc = _attackResult.target.MyLifeModule.GetPercentage();
		// Below 30% life the hit pushes no cells.
		if (lifeLeftPerc < 0.3f)
			_attackResult.pushedCells = 0;
		lifeLeftPerc = _attackResult.target.MyLifeModule.GetPercentage();
		float reductionDamagePercentage = damageReductionbyLifePercentage.Evaluate(lifeLeftPerc);
		// The curve result is clamped to 0 to 1, so a curve value of 0.5 at 20% life turns 40
		// damage into 20.
		_attackResult.damage *= Mathf.Clamp01(reductionDamagePercentage);
		// A hit that would take all remaining life deals no damage at all.
		if (_attackResult.target.MyLifeModule.GetCurrentLife() <= _attackResult.damage)
			_attackResult.damage = 0f;
		return _attackResult;
	}
}
