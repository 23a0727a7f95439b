/*
 * Registers a set of damage reduction modifiers on the executer's stats when the action starts and
 * unregisters them when it ends. Before each registration, baseChanceMultiplier is set to
 * Action.value, or to 0 when ignoreActionValue is set. End lets other code trigger EndAction.
 * Unregistration runs only if the action has not finished yet.
 */
using System;

public class DamageConditionResistancePassiveAction : PassiveActionController
{
    public DamageReductionModifierSO.DamageReductionModifierSV[] damageReductions = new DamageReductionModifierSO.DamageReductionModifierSV[0];
    public bool ignoreActionValue;

	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);
		DamageReductionModifierSO.DamageReductionModifierSV[] array = damageReductions;
		for (int i = 0; i < array.Length; i++)
		{
			DamageReductionModifierSO.DamageReductionModifierSV damageReductionModifierSV = array[i];
			if (ignoreActionValue)
			{
				damageReductionModifierSV.baseChanceMultiplier = 0f;
			}
			else
			{
				damageReductionModifierSV.baseChanceMultiplier = Action.value;
			}
			Executer.MyStats.RegisterDamageReductionModifier(damageReductionModifierSV, 0);
		}
	}

	public void End()
	{
		EndAction();
	}

	protected override void EndAction()
	{
		if (!HasFinished())
		{
			DamageReductionModifierSO.DamageReductionModifierSV[] array = damageReductions;
			for (int i = 0; i < array.Length; i++)
			{
				DamageReductionModifierSO.DamageReductionModifierSV damageReductionModifierSV = array[i];
				if (ignoreActionValue)
				{
					damageReductionModifierSV.baseChanceMultiplier = 1f;
				}
				else
				{
					damageReductionModifierSV.baseChanceMultiplier = Action.value;
				}
				// The second argument 0 matches the one used when registering.
				Executer.MyStats.UnregisterDamageReductionModifier(damageReductionModifierSV, 0);
			}
		}
		base.EndAction();
	}
}
