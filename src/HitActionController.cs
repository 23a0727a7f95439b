/*
 * Runs a fighter's basic hit action. On start it either hands the animator a special death
 * selection or picks an attack animation from the target's state and distance. For a run attack it
 * also slides the executer toward the target each frame. The action ends when the
 * AnimationNotifier hit callback registered here fires, and EndAction then undoes the
 * subscriptions and resets the death and run state. runAttackFlag is static, so it is shared by
 * every instance: SetRunAttackFlag must be called before StartExecutingAction, and the next
 * EndAction clears it.
 */
using UnityEngine;
using System;
using Settworks.Hexagons;

public partial class HitActionController : ActionController
{
    public static readonly string seedID;
    private static readonly int NUMBER_RANDOM_ANIMATIONS;
    private static readonly float ATTACK_WITH_JUMP_DISTANCE;
    public int forcedAnimationSelection = -1;
    public string randomAnimationSelectorParameter = "randomAnimationSelector";
    public string memorableDeathExecuterParamater = "memorableDeathExecuter";
    private static bool runAttackFlag;
    private Vector3 targetPositionWhenAttackWithRun;

	static HitActionController()
	{
		seedID = "AnimatorRandomAnimSelector";
		NUMBER_RANDOM_ANIMATIONS = 3;
		ATTACK_WITH_JUMP_DISTANCE = 1.2f;
	}

	public override void StartExecutingAction(Action _endCallback)
	{
		AnimationNotifier anim = Executer.GetComponent<AnimationNotifier>();

		if (Executer.MemorableDeathExecuter != AbstractFighter.MEMORABLE_DEATHS.None)
		{
			Executer.MyAnimator.SetInteger(animationSelectorParameter, (int)Executer.MemorableDeathExecuter);
			Executer.MyAnimator.SetTrigger(memorableDeathExecuterParamater);
		}
		else
		{
			animationSelectionIndex = GetAttackAnimation();
			PlayActionAnim();

			if (runAttackFlag)
			{
				Vector3 direction = Target.MyTransform.position - Executer.MyTransform.position;
				// The slide target is the executer's hex point moved ATTACK_WITH_JUMP_DISTANCE
				// toward the target. For example, a direction of (3,0,0) normalizes to (1,0,0),
				// giving point + (1.2,0,0). Snapping is turned off so the lerp in Update can move
				// the transform freely.
				targetPositionWhenAttackWithRun = Executer.GetPoint().Position3D() + direction.normalized * ATTACK_WITH_JUMP_DISTANCE;
				Executer.ToggleSnapToDesiredPosition(false, Vector3.zero);
			}
		}


		Executer.Fx.OnFighterAttack();

		// The OnDummyHit subscription is removed in EndAction.
		Executer.AnimationNotifier.OnDummyHit += HandleOnDummyHit;

		anim.RegistreHitCallback(() =>
		{
			if (this == null)
			{
				return;
			}

			EndAction();
		});

		base.StartExecutingAction(_endCallback);
	}

	protected override void PlayActionAnim(bool _playDefault = false)
	{
		if (animationSelectionIndex == 0)
		{
			// Only selection index 0 gets a random variant. It is drawn through CombatRandom under
			// seedID, with NUMBER_RANDOM_ANIMATIONS as the upper bound.
			int random = CombatRandom.Range(seedID, 0, NUMBER_RANDOM_ANIMATIONS, "[RandomAnimSelector]");
			Executer.MyAnimator.SetInteger(randomAnimationSelectorParameter, random);
		}
		base.PlayActionAnim(_playDefault);
	}

	private float Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
	{
		EndAction();
		return _totalDamage;
	}

	protected override void Update()
	{

		base.Update();
		if (HasFinished()) return;

		if (runAttackFlag)
		{
			// This moves the executer a fixed fraction of the remaining distance each frame. At 60
			// fps that is 1/60 * 10 ≈ 0.17, so it eases in rather than moving at constant speed.
			Executer.MyTransform.position = Vector3.Lerp(Executer.MyTransform.position, targetPositionWhenAttackWithRun, Time.deltaTime * 10);
		}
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
		// The guard makes the cleanup run only once, while base.EndAction is still called every
		// time.
		if (!HasFinished())
		{
			if (Executer.MemorableDeathExecuter != AbstractFighter.MEMORABLE_DEATHS.None)
			{
				Executer.MemorableDeathExecuter = AbstractFighter.MEMORABLE_DEATHS.None;
			}
			if (runAttackFlag)
			{
				// Snapping to the hex point comes back on, and the static flag is cleared so the
				// next attack by any instance is not treated as a run.
				Executer.ToggleSnapToDesiredPosition(true, Executer.GetPoint().Position3D());
				runAttackFlag = false;
			}
			Executer.AnimationNotifier.OnDummyHit -= HandleOnDummyHit;
		}
		base.EndAction();
	}

	protected override void Interrupt()
	{
		// This clears the hit callbacks registered in StartExecutingAction before the base
		// interrupt runs.
		base.Executer.GetComponent<AnimationNotifier>().RemoveHitCallbacks();
		base.Interrupt();
	}

	/// <summary>
	/// The forced selection wins over everything else. Otherwise the order is Ground when the
	/// target is grounded, then Run, then FrontRange2 at hex distance 2, then Back, with
	/// FrontRange1 as the default. A target at distance 2 that is also behind gets FrontRange2,
	/// because distance is checked first.
	/// </summary>
	private int GetAttackAnimation()
	{
		AbstractFighter.ATTACK_ANIMATIONS resul;
		if (forcedAnimationSelection == -1)
		{
			resul = AbstractFighter.ATTACK_ANIMATIONS.FrontRange1;
			if (Target.IsGrounded())
			{
				resul = AbstractFighter.ATTACK_ANIMATIONS.Ground;
			}
			else if (runAttackFlag)
			{
				resul = AbstractFighter.ATTACK_ANIMATIONS.Run;
			}
			else
			{
				bool isBack = Target.IsBack(Executer);
				int distance = HexCoord.Distance(Executer.GetPoint(), Target.GetPoint());
				if (distance == 2)
				{
					resul = AbstractFighter.ATTACK_ANIMATIONS.FrontRange2;
				}
				else if (isBack)
				{
					resul = AbstractFighter.ATTACK_ANIMATIONS.Back;
				}
			}
		}
		else
		{
			resul = (AbstractFighter.ATTACK_ANIMATIONS)forcedAnimationSelection;
		}

		return (int)resul;
	}

	public static void SetRunAttackFlag()
	{
		runAttackFlag = true;
	}
}
