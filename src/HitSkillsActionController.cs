/*
 * Runs a skill attack. It plays the animation and registers a skill-hit callback. When that
 * callback fires, it counts the attack, computes SKILL damage from Action.value, applies it to the
 * target and ends the action. If the executer is attacked meanwhile, the pending callback is
 * removed and the action ends early. It also scores skills of this kind for the AI.
 */
using UnityEngine;
using System;

public class HitSkillsActionController : ActionController
{
	public override void StartExecutingAction(Action _endCallback)
	{
		PlayActionAnim();

		Executer.Fx.OnFighterAttack();

		Executer.AnimationNotifier.OnDummyHit += HandleOnDummyHit;

		Executer.OnAttackReceived += Executer_OnAttackReceived;
		AnimationNotifier anim = Executer.GetComponent<AnimationNotifier>();



		anim.RegistreSkillHitCallback(() =>
		{
			if (this == null)
			{
				return;
			}

			Executer.MyCombatStatistics.attacksDone++;

			// Damage is computed when the hit callback fires, not when the action starts.
			float actionPower = Target.CalculateDamage(Executer, AttackTypes.SKILL, false, Action.value);
			AbstractFighter.HIT_ANIMATIONS hitAnimation = Target.GetHitAnimation(Target, AttackTypes.SKILL);
			Target.ApplyDamage(Executer, AttackTypes.SKILL, actionPower, false, true, hitAnimation);

			EndAction();
		});

		base.StartExecutingAction(_endCallback);
	}

	private void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
	{
		// The skill-hit callbacks are removed before ending, so a pending hit cannot apply damage
		// afterwards.
		Executer.GetComponent<AnimationNotifier>().RemoveSkillHitCallbacks();
		EndAction();
	}

	protected override void Update()
	{
		base.Update();
		if (HasFinished()) return;
	}

	private void HandleOnDummyHit()
	{
		if (this == null)
		{
			return;
		}

		Executer.Fx.OnDummyHit();
	}

	protected override void EndAction()
	{
		// The guard makes the unsubscribes run only once.
		if (!HasFinished())
		{
			Executer.OnAttackReceived -= Executer_OnAttackReceived;
			Executer.AnimationNotifier.OnDummyHit -= HandleOnDummyHit;
		}
		base.EndAction();
	}

	protected override void Interrupt()
	{
		Executer.GetComponent<AnimationNotifier>().RemoveSkillHitCallbacks();
		base.Interrupt();
	}

	/// <summary>
	/// Returns 2 when _executer.IsBack(_target) holds during the target's turn. Otherwise it
	/// returns int.MinValue if the target already has the skill's first damage type active and its
	/// life percentage is above 0.1, and 0 in every other case. For example, life 0.5 with the
	/// condition active gives int.MinValue, while 0.05 gives 0.
	/// </summary>
	public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
	{
		//AI: no lanzar habilidades de daño en Back, o si el enemigo lleva el daño incluido.
		int resul = 0;

		if (_executer.IsBack(_target) && _target.IsMyTurn())
		{
			resul = 2;
		}

		if (resul != 2)
		{
			// The skill level is 0 when the executer has no data.
			int skillLevel = (_executer.HasData()) ? _executer.Data.GetSkillLevel(_activeSkill.ID(), false, false) : 0;

			DamageCondition.DamageConditionSerializable[] damageModifiers = _activeSkill.GetDamageModifiers(skillLevel);

			//No atacar si:
			//-Skill de daño
			//-Le produzco daño con mis conditions de manera directa
			//-El enemigo tiene activada dicha condición
			if (damageModifiers != null && damageModifiers.Length > 0)
			{
				// Only the first damage modifier is considered.
				DamageTypes conditionNameType = damageModifiers[0].damageCondition.damageType;
				bool flagConditionActive = _target.IsConditionActive(conditionNameType);
				if (_target.MyLifeModule.GetPercentage() > 0.1f && flagConditionActive)
				{
					resul = int.MinValue;
				}
			}
		}

		return resul;
	}
}
