/*
 * Grants the executer extra movement or attack points equal to the action value and keeps a
 * matching stat modifier registered. The points are added at once, and the executer is sent back
 * to target selection, only during its own uninterrupted turn. In every case the modifier is
 * registered and the action listens for movement end, attack and turn-step end. At the end of the
 * executer's step, the action unregisters the modifier and ends once the flag for its stat type is
 * set. EndAction stops the pending coroutine and removes the handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModifyConsumablePointsAction : ActionController
{
    public FighterStatModifierSO.SerializableFighterStatModifier statModifier;
    private Coroutine goToSelectingTargetCoroutine;
    private bool movementDone;
    protected bool attackDone;
    private bool statRegistered;

	public override void StartExecutingAction(System.Action _callback)
	{
		base.StartExecutingAction(_callback);
		// The configured base value is overwritten so the modifier and the immediate grant use the
		// same amount.
		statModifier.baseValue = Action.value;
		bool myTurn = Executer.IsMyTurn();
		bool ending = CombatManager.Instance.TurnsManager.Interrupted;
		if(myTurn == true && ending == false)
        {
			Executer.ModifyConsumableStatPoints(statModifier.GetStatType(), (int)statModifier.baseValue);
			// The current step is interrupted so the added points can be spent straight away.
			Executer.InterruptStep(Executer, "Consumable Points Modified by " + name);
            // The handle is kept so EndAction can stop the switch to target selection if the
            // action ends before the frame does.
            goToSelectingTargetCoroutine = StartCoroutine(DelayedGoToSelectingTarget());
		}
		
        // This runs on both branches, so the modifier is registered even outside the executer's
        // turn.
        Register();

		TryPlayAnimHelper(this, false);

        Executer.OnMovementEnded += new AbstractFighter.MovementEnded(Executer_MovementEnded);
		TurnsManager.OnTurnStepEnds += new TurnsManager.TurnStepHandler(HandleOnTurnStepEnds);
		Executer.OnAttack += new AbstractFighter.AttackHandle(Executer_OnAttack);
	}

	protected override void EndAction()
	{
        if (HasFinished() == false)
		{
			Refresh(false);
		}

        if(goToSelectingTargetCoroutine != null)
        {
            StopCoroutine(goToSelectingTargetCoroutine);
        }

        // Delegates built from the same method and instance compare equal, so these new instances
        // remove the earlier subscriptions.
        Executer.OnMovementEnded -= new AbstractFighter.MovementEnded(Executer_MovementEnded);
		Executer.OnAttack -= new AbstractFighter.AttackHandle(Executer_OnAttack);
		TurnsManager.OnTurnStepEnds -= new TurnsManager.TurnStepHandler(HandleOnTurnStepEnds);

		base.EndAction();
	}

	// HANDLERS.
    void Executer_MovementEnded(bool _thereAreEnemiesInRange, AbstractFighter _who)
	{
		// Movement only counts when the executer is the current step target.
		if(Executer == CombatManager.Instance.TurnsManager.StepTarget)
		{
			movementDone = true;
		}
	}

	AbstractFighter.AttackResult Executer_OnAttack(AbstractFighter.AttackResult _attackResult)
	{
		return _attackResult;
	}

    void TurnsManager_OnTurnStepStarts(ITurnTarget _target)
	{
		if(_target == Executer)
		{
			Register();
		}
	}

    void HandleOnTurnStepEnds(ITurnTarget _target)
	{
		if(_target == Executer)
		{
			// Check statModifier type.
			bool shouldEnd = false;
			// Any stat type other than movement or attack points leaves shouldEnd false, so this
			// handler never ends the action for it.
			if(statModifier.GetStatType() == StatType.MOVEMENT_POINTS)
			{
				shouldEnd = movementDone;
			}
			else if(statModifier.GetStatType() == StatType.ATTACK_POINTS)
			{
				shouldEnd = attackDone;
			}

			if(shouldEnd == true)
			{        
				// The guard keeps the modifier from being unregistered when it was never
				// registered.
				if(statRegistered == true)
				{
					Executer.MyStats.UnregisterStatModifier(statModifier, 0);
				}
				EndAction();
			}
		}
	}

	void Register()
	{
		statRegistered = true;
		Executer.MyStats.RegisterStatModifier(statModifier, 0);
	}

	public override string GetReadableEffect(bool _positive)
	{
		return _positive ? "1" : "0";
	}

	public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position,
                                                ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
	{
		int weight = 0;

		// Any copy of this skill already active on the target gives int.MinValue, so the AI does
		// not stack it.
		List<ActionController> duplicatedSkills = CombatManager.Instance.SkillsManager.GetAllActiveSkills(_target, _activeSkill);

		if(duplicatedSkills != null && duplicatedSkills.Count > 0)
		{
			return int.MinValue;
		}

		return weight;
	}

	IEnumerator DelayedGoToSelectingTarget()
	{
		// The state change waits until the current frame has finished rendering.
		yield return new WaitForEndOfFrame();
		Executer.ChangeStateSelectingTarget();
	}
}
