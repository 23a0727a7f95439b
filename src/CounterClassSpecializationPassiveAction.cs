/*
 * Raises the executer's defense multiplier against one fighter type by Action.value while the
 * action runs. When a combat starts, it hooks the pre-attack event of each fighter on the opposite
 * side. The hook never changes an attack result; it only queues the passive's icon on the
 * executer's next damage label when the executer's block or counter targets a fighter of the
 * chosen type. Ending the action registers the negated value and unhooks the opposing fighters.
 */
using System;
using UnityEngine;

public class CounterClassSpecializationPassiveAction : PassiveActionController
{
    public FighterTypes increaseDefenseAgainst;

	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);
		Executer.RegisterDefenseMultiplierForType(increaseDefenseAgainst, Action.value);
		CombatManager.OnCombatStarted += CombatManager_OnCombatStarted;
	}

	private void CombatManager_OnCombatStarted(CombatManager _combatManager)
	{
		AbstractFighter[] fighters = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
		for (int i = 0; i < fighters.Length; i++)
		{
			fighters[i].OnPreAttack += Enemy_OnEnemyPreAttack;
		}
	}

	private void OnDestroy()
	{
		// The static combat-start subscription is removed only here, not in EndAction.
		CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;
	}

	protected override void EndAction()
	{
		if (!HasFinished())
		{
			// Registering the negated value cancels the start-time registration, e.g. +0.2
			// followed by -0.2.
			Executer.RegisterDefenseMultiplierForType(increaseDefenseAgainst, 0f - Action.value);
			AbstractFighter[] fighters = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
			for (int i = 0; i < fighters.Length; i++)
			{
				fighters[i].OnPreAttack -= Enemy_OnEnemyPreAttack;
			}
		}
		base.EndAction();
	}

	private AbstractFighter.AttackResult Enemy_OnEnemyPreAttack(AbstractFighter.AttackResult _attackResult)
	{
		if (_attackResult.attackType != AttackTypes.BLOCK && _attackResult.attackType != AttackTypes.COUNTER)
		{
			return _attackResult;
		}
		if (!(_attackResult.attacker == Executer) || _attackResult.target.type != increaseDefenseAgainst)
		{
			return _attackResult;
		}
		GFFLabelManager.Instance.SetNextImageForLabel(Executer.transform, base.PassiveSkillSO.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
		return _attackResult;
	}
}
