/*
 * Multiplies the target's damage multiplier by the action value for a number of steps tracked in
 * inherited counters. The step count equals stepsLength times the number of fighters. For example,
 * 1 with six fighters gives 6 steps. Each attack the target receives queues the skill icon on its
 * damage label. On the first end, the handler is removed and the multiplier is changed by 1 + (1 -
 * value).
 */
using System.Collections.Generic;
using UnityEngine;

public class ModifyNextAttackDamageAction : StatsBoostAction
{
    public int stepsLength = 1;

	public override void StartExecutingAction(System.Action _callback)
	{
		base.StartExecutingAction(_callback);
		turnsCounter = stepsLength;
		stepsCounter = turnsCounter * CombatManager.Instance.GetFighters().Length;

		Target.OnAttackReceived += new AbstractFighter.AttackReceivedHandler(Target_OnAttackReceived);

		Target.ModifyDamageMultiplier(Action.value);
	}

	public override void MergeWith(ActionController _action)
	{
		// Merging keeps this instance but takes the executer and target from the incoming action.
		Executer = _action.Executer;

		Target = _action.Target;
		TryPlayAnimHelper(_action, false);

		// The duration is reset to the full length, not added to what is left.
		turnsCounter = stepsLength;
		stepsCounter = turnsCounter * CombatManager.Instance.GetFighters().Length;
		Refresh(true);
	}

	void Target_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
	{
		SkillScriptableObject currentSkill = context["Skill"] as SkillScriptableObject;
		GFFLabelManager.Instance.SetNextImageForLabel(Target.transform, currentSkill.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
	}

	protected override void EndAction()
	{
		if(HasFinished() == false)
		{
			Target.OnAttackReceived -= new AbstractFighter.AttackReceivedHandler(Target_OnAttackReceived);
			
			// For example, a value of 1.5 gives 0.5, and a value of 0.8 gives 1.2.
			float inverdeValue = 1f + (1f - Action.value);
			Target.ModifyDamageMultiplier(inverdeValue);
		}
	
		base.EndAction();
	}

	public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position,
                                                ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
	{
		int weight = 0;

		List<ActionController> duplicatedSkills = CombatManager.Instance.SkillsManager.GetAllActiveSkills(_target, _activeSkill);

		if(duplicatedSkills != null && duplicatedSkills.Count > 0)
		{
			foreach(ActionController actCon in duplicatedSkills)
			{
				ModifyNextAttackDamageAction duplicatedModInit = actCon as ModifyNextAttackDamageAction;
				// A copy that still has steps left rules the skill out with int.MinValue.
				if(duplicatedModInit.stepsCounter > 0)
				{
					return int.MinValue;
				}
			}
		}

		return weight;
	}
}
