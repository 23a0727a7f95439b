/*
 * Rest skill that adds the action's value to the team's skill-point pool and then ends the
 * fighter's step. When started it applies at once if the fighter could still act fully this turn,
 * otherwise it waits for the fighter's next turn step. Either way the points are granted, a label
 * is shown, and after a delay the step and action end. A static lastStep, shared by every
 * instance, blocks a second use within the same turn step. The AI weight rates how far allied
 * skills are beyond the current points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RestAction : ActionController
{
    public override string DoErrorsCheckBeforeApply()
    {
        string errors = base.DoErrorsCheckBeforeApply();

        // lastStep is static, so a rest used in the current step blocks every other instance too.
        if(lastStep == CombatManager.Instance.TurnsManager.StepCount)
        {
            errors = RebornLocalization.Get("SKILLS_IN_USE_ERROR");
        }

        return errors;
    }

    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);

        // ShouldInterrupt reads the executor's points before lastStep is stamped; true applies
        // now, false defers to the executor's next step start.
        bool shouldInterrupt = ShouldInterrupt();
        lastStep = CombatManager.Instance.TurnsManager.StepCount;
        if (shouldInterrupt)
        {
            ApplySkill();
        }
        else
        {
            TurnsManager.OnTurnStepStarts += HandleOnTurnStepStarts;  
        }
    }

	protected override void EndAction()
	{
        // The handler is removed only if not yet finished, so a repeated EndAction skips this.
        if (!HasFinished())
		{
            TurnsManager.OnTurnStepStarts -= HandleOnTurnStepStarts;
		}

		base.EndAction();
	}

	void HandleOnTurnStepStarts (ITurnTarget _target)
	{
		// Step starts fire for every turn target; only the executor's own triggers the rest.
		if (_target == Executer)
		{
			ApplySkill();
		} 
	}

	void ApplySkill()
	{
        PlayActionAnim(false);

        if (Executer.IsPlayer)
        {
            // Action.value is truncated to int; player and enemy pools are separate.
            CombatManager.Instance.skillPointsManagerPlayer.AddSkillPoints((int)Action.value, false);
        }
        else
        {
            CombatManager.Instance.skillPointsManagerEnemy.AddSkillPoints((int)Action.value, false);
        }

        ActiveSkillSO skill = context["Skill"] as ActiveSkillSO;
        string label = RebornLocalization.Get("SKILL_POINTS_SKILL_LABEL", "+" + (int)Action.value);
        FloatingLabelManager.Instance.ShowLabel(label, Executer.transform, 1f, false, skill.spriteIcon);
        // Refresh, EndStep and EndAction run only after the 1.5 s delay, while the label shows.
        StartCoroutine(CustomDelay(1.5f)); 
    }

    private IEnumerator CustomDelay(float _time)
    {
        yield return new WaitForSeconds(_time);
        Refresh(false);
        Executer.EndStep();
        EndAction();
    }


    public override string GetReadableEffect(bool _positive)
    {
        if (_positive)
        {
            return "1";
        }
        else
        {
            return "0";
        }
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        // Returns int.MinValue when fighting, when not the current step target, or when the target
        // already has this skill active.
        if (_executer.Fsm.GetCurrentState() == _executer.fightingState)
        {
            return int.MinValue;
        }

        if(CombatManager.Instance.TurnsManager.StepTarget as AbstractFighter != _executer)
        {
            return int.MinValue;
        }

        List<ActionController> alteraciones = CombatManager.Instance.SkillsManager.GetAllActiveSkills(_target, _activeSkill);
        if (alteraciones != null)
        {
            if (alteraciones.Count > 0)
            {
                return int.MinValue;
            }
        }

        // Starts just above int.MinValue, so even with nothing unaffordable the rest rates above
        // the excluded cases.
        int highestProfit = int.MinValue + 1;
        SkillsManager skillsManager = CombatManager.Instance.SkillsManager;
        SkillPointsManager skillManager;
        if (_executer.IsPlayer)
        {
            skillManager = CombatManager.Instance.skillPointsManagerPlayer;
        }
        else
        {
            skillManager = CombatManager.Instance.skillPointsManagerEnemy;
        }

        foreach (AbstractFighter fighter in CombatManager.Instance.GetFighters(_executer.IsPlayer))
        {
            int skillPoints = skillManager.SkillPoints;
            foreach (var skill in fighter.activeSkills)
            {
                if (_activeSkill.ID() == skill.ID()) continue;
                int skillCost = skillsManager.GetSkillFinalCost(fighter, skill);
                // Only skills the pool cannot pay for count. Example: 2 points and cost 5 give -3;
                // with value 4, 3 > 2 scores 2 and ends this fighter's loop, while a shortfall of
                // 1 scores 1.
                int predictedSkillPoints = skillPoints - skillCost;
                if (predictedSkillPoints >= 0) continue;
                int skillLevel = _target.HasData() ? _target.Data.GetSkillLevel(_activeSkill.ID()) : 0;
                ActionController.SerializableAction action = _activeSkill.GetAcion(skillLevel);

                
                if (Mathf.Abs(predictedSkillPoints) > action.value / 2f)
                {
                    highestProfit = Mathf.Max(highestProfit, 2);
                    break;
                }
                else
                {
                    highestProfit = Mathf.Max(highestProfit, 1);
                }
            }
        }

        return highestProfit;
    }

	public override bool ShouldInterrupt ()
	{
        int mvPoints = Executer.GetConsumableStatPoints(StatType.MOVEMENT_POINTS);
        int aPoints = Executer.GetConsumableStatPoints(StatType.ATTACK_POINTS);
        int maxMvPoints = (int)Executer.GetStatValue(StatType.MOVEMENT_POINTS);
        int maxAPoints = (int)Executer.GetStatValue(StatType.ATTACK_POINTS);

        // Example: with maximum movement 5, at least 3 must remain (≥ 2.5), and attack points must
        // be full.
        bool couldExecuteBasicActions = mvPoints >= maxMvPoints / 2f && aPoints == maxAPoints;
        if (!couldExecuteBasicActions)
        {
            return false;
        }
		return Executer.IsMyTurn();
	}

	private static int lastStep;

	/// <summary>
	/// -1 matches no step count, so the first rest is allowed; ClearStepCont restores that.
	/// </summary>
	static RestAction()
	{
		lastStep = -1;
	}

    public static void ClearStepCont()
    {
        lastStep = -1;
    }
}
