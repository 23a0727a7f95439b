/*
 * Plays the executer's skill animation, turns it to face the target and spawns a dust effect
 * pointed from executer to target. When the animation signals the skill hit, every enemy in the
 * area around the target's point takes skill damage, and the action ends 0.3 seconds later. If the
 * executer is attacked first, the action ends early instead. EndAction can therefore be reached
 * twice, so it unsubscribes each time but runs the base ending only once.
 */
using System.Collections;
using UnityEngine;

public partial class SandAttackAction : ActionController
{
	public string dustParticlesResourcesFolder;
	// Cells around the target that the sand reaches.
	public int attackRadius = 1;

	public override void StartExecutingAction(System.Action _callback)
	{
		base.StartExecutingAction(_callback);

		PlayActionAnim(false);
		AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier>();

		Executer.FighterMovementRotation.LookAtPoint(Target.MyTransform.position, true);

		GameObject mDustPrefab = Resources.Load<GameObject>(dustParticlesResourcesFolder);
		ParticleSystemManager.Instance.Play(mDustPrefab, Executer.transform.position,
			Target.transform.position - Executer.transform.position, true);

		Executer.MyCombatStatistics.attacksDone++;
		// This subscription is removed in EndAction, which either ending path reaches.
		Executer.OnAttackReceived += Executer_OnAttackReceived;

		animationNotifier.RegistreSkillHitCallback(delegate
		{
			// The hit callback can fire after this component is destroyed; Unity's overloaded null
			// check stops it from touching destroyed state.
			if (this == null)
			{
				return;
			}

			AbstractFighter[] enemiesInAttackArea =
				Executer.fightingState.GetEnemiesInAttackArea(attackRadius, 1, 1, true, Target.GetPoint());
				

				foreach (AbstractFighter fighter in enemiesInAttackArea)
			{
				float damage = fighter.CalculateDamage(Executer, AttackTypes.SKILL, false, Action.value);
				fighter.ApplyDamage(Executer, AttackTypes.SKILL, damage, false, true);
			}

			// 300 / 1000 gives a 0.3 second wait between the hit and the end of the action.
			StartCoroutine(DelayedEnd(300f / 1000f));
		});
    }
    protected override void Interrupt()
    {
        base.Interrupt();

        // Drops the pending hit callback so an interrupted action deals no damage.
        Executer.AnimationNotifier.RemoveSkillHitCallbacks();
    }

    void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        EndAction();
    }

    IEnumerator DelayedEnd(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        EndAction();
    }

    protected override void EndAction()
    {
        Executer.OnAttackReceived -= Executer_OnAttackReceived;

        // Both the delayed end and a received attack can call this, so base.EndAction runs only on
        // the first call.
        if (!HasFinished())
        {
            base.EndAction();
        }
    }

    public override bool CanBeInterrupted()
    {
        return true;
    }
}
