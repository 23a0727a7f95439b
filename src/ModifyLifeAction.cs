/*
 * Heals or damages the target by a fraction of its maximum life given by the action value. A
 * positive amount emits particles on the executer and, if different, on the target, then adds
 * life. A zero or negative amount goes to DoDamage with a damage icon. The action ends when the
 * skills manager reports that this same instance has been applied.
 */
using System;
using UnityEngine;

public class ModifyLifeAction : ActionController
{
    public GameObject specialParticleSystem;
    public float discardLifeForAI = 1f;

    public override string DoErrorsCheckBeforeApply()
    {
        // Healing a target already at maximum life is refused.
        if(Target.MyLifeModule.LifeIsMax() == true)
        {
            return RebornLocalization.Get("MAX_HEALTH_ERROR");
        }

		return null;
	}

    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);

        // For example, a max life of 200 and a value of 0.25 heal 50, while a value of -0.1 passes
        // -20 to DoDamage.
        float lifeDelta = Target.MyLifeModule.maxLife * Action.value;
        SkillScriptableObject currentSkill = context["Skill"] as SkillScriptableObject;
        if(lifeDelta > 0f)
        {
            // Particle instantiation
            if(specialParticleSystem != null)
            {
                ParticleSystemManager.Instance.Emit(specialParticleSystem, Executer.transform.position, true);
                if(Executer != Target)
                {
                    ParticleSystemManager.Instance.Emit(specialParticleSystem, Target.transform.position, true);
                }
            }

            // The life icon is queued before AddLife, and only while the target is below full
            // health.
            if(Target.MyLifeModule.GetPercentage() < 1f)
            {
                GFFLabelManager.Instance.SetNextImageForLabel(Target.transform, currentSkill.spriteIcon, GFFLabelManager.NextLabelImageType.LIFE);
            }
            Target.MyLifeModule.AddLife(lifeDelta);
        }
        else
        {
            // A delta of exactly zero also takes this branch.
            GFFLabelManager.Instance.SetNextImageForLabel(Target.transform, currentSkill.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
            Target.MyLifeModule.DoDamage(lifeDelta);
        }

        TryPlayAnimHelper(this, false);

        // The subscription lasts until the applied event arrives for this instance, which then
        // ends the action.
        CombatManager.Instance.SkillsManager.OnSkillApplied += new SkillsManager.HandleSkillApplied(CombatManager_Instance_SkillsManager_OnSkillApplied);
    }

    void CombatManager_Instance_SkillsManager_OnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate)
    {
        if(_action == this)
        {
            // The handler is removed before EndAction so a later event for this instance cannot
            // run it again.
            CombatManager.Instance.SkillsManager.OnSkillApplied -= new SkillsManager.HandleSkillApplied(CombatManager_Instance_SkillsManager_OnSkillApplied);
            EndAction();
        }
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position,
                                                ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        // With the default threshold of 1, the skill is ruled out only for a target at full life.
        if(_target.MyLifeModule.GetPercentage() >= discardLifeForAI)
        {
            return int.MinValue + 1;
        }

        return 0;
    }
}
