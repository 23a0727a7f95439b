/*
 * Shortens every damage condition active on the target by the action's value, and scores for the
 * AI how useful that would be. Before applying, the skill is refused with a localized message when
 * the target has no active condition. When it runs, the particle prefab is cached once, and then
 * each condition is cut, emits particles and shows the skill icon over the target. The AI score
 * looks at the fighters returned for the executer's side within the skill's hex area. It rates a
 * target higher when some condition would drop to zero turns or when several conditions are still
 * running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Settworks.Hexagons;

public class ModifyConditionActionController : ActionController
{
    [SerializeField] private GameObject m_reduceConditionParticles;

	public override string DoErrorsCheckBeforeApply()
	{
		// A non-null string blocks the apply and is shown as the error; null lets the action go
		// ahead.
		if(Target.IsSomeConditionActive() == false)
		{
			return RebornLocalization.Get("NO_CONDITION_ERROR");
		}

		return null;
	}

    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);
        TryPlayAnimHelper(this, false);

        // The prefab is cached once before the loop, which emits it again for each condition.
        ParticleSystemManager.Instance.CacheParticleSystem(m_reduceConditionParticles, false);
        // The fractional part is dropped, so an action value of 2.7 shortens each condition by 2
        // turns.
        int turnsReduction = (int)Action.value;

        Dictionary<DamageTypes, List<ConditionController>> conditions = Target.GetAllDamageConditionControllers();
        foreach(KeyValuePair<DamageTypes, List<ConditionController>> conditionsOfType in conditions)
        {
            for (int i = 0; i < conditionsOfType.Value.Count; ++i)
            {
                ConditionController condition = conditionsOfType.Value[i];
                condition.DecreaseTurns(turnsReduction);

                // Play particles for reduction
                ParticleSystemManager.Instance.Emit(m_reduceConditionParticles, Target.transform.position, false);

                // Show Icon animation.
                ActiveSkillSO skillSO = GetContextEntry<ActiveSkillSO>("Skill");
                GFFLabelManager.Instance.ShowIcon(Target.transform, skillSO.spriteIcon, null);
            }
        }
    }

	public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
	{
		int weight;
		int possibleOptions;
		bool foundSomeCondition;

        // A fighter with no data is scored as if the skill were level 0.
        int skillLevel = !_executer.HasData() ? 0 : _executer.Data.GetSkillLevel(_activeSkill.ID(), false, false);
        int skillArea = (int)_activeSkill.GetArea(skillLevel);
        SerializableAction skillAction = _activeSkill.GetAcion(skillLevel);

		AbstractFighter[] fighters = CombatManager.Instance.GetFighters(_executer.IsPlayer, null, false, false);
		
		weight = 0;
		possibleOptions = 0;
		foundSomeCondition = false;

		foreach(AbstractFighter fighter in fighters)
		{
			if(fighter == null)
			{
				continue;
			}

			// Range is inclusive: with an area of 2, a fighter 2 hexes away is scored and one 3
			// hexes away is skipped.
			int dist = HexCoord.Distance(fighter.GetPoint(), _executer.GetPoint());
			if(dist > skillArea)
			{
				continue;
			}
			
			if(fighter.IsSomeConditionActive() == false)
			{
				continue;
			}

			Dictionary<DamageTypes, List<ConditionController>> allConds = fighter.GetAllDamageConditionControllers();

			// Iterate over all conditions.
			foreach(KeyValuePair<DamageTypes, List<ConditionController>> pair in allConds)
			{
				foreach(ConditionController condCon in pair.Value)
				{
					if(condCon == null)
					{
						continue;
					}
					
					int turnsRemaining = (int)condCon.GetTurns();
					if(turnsRemaining > 0)
					{
						// Only conditions with turns left count as options to reduce.
						++possibleOptions;
					}
						
					// A condition whose remaining turns are within the reduction would run out.
					// For example, with a value of 2, a condition at 2 turns sets the flag and one
					// at 3 only adds an option. The breaks stop scanning this fighter's
					// conditions, but the outer loop goes on to the next fighter.
					if(turnsRemaining <= skillAction.value)
					{
						foundSomeCondition = true;
						break;
					}
				}
				
				if(foundSomeCondition == true)
				{
					break;
				}
			}
		}

        // int.MinValue marks the skill as having nothing to act on.
        if(possibleOptions == 0)
		{
			return int.MinValue;
		}

        // A condition that would expire, or two or more options, scores 2; exactly one option
        // scores 1.
        if(foundSomeCondition == true)
        {
			return 2;
		}
		else if(possibleOptions >= 2)
		{
			return 2;
		}
		else if(possibleOptions >= 1)
		{
			return 1;
		}

		return weight;
	}
}
