using Settworks.Hexagons;
using UnityEngine;
using static GFFGridCell;

/// <summary>
/// Executes the charge action, which is a high damage attack that occur a small dash forward.
/// </summary>
public class ChargeActionController : ActionController
{
    public float damageMultiplier = 1f;
    public float lifeUmbral1ForSkillAI = 0.5f;
    public float lifeUmbral2ForSkillAI = 0.25f;

    /// <summary>
    /// Starts the charge. It enables to snap and hit the enemy if it collides.
    /// </summary>
    public override void StartExecutingAction(System.Action _callback)
    {
        PlayActionAnim(false);

        Executer.MyCombatStatistics.attacksDone = Executer.MyCombatStatistics.attacksDone + 1;
        // Being hit while charging ends the action early; EndAction unsubscribes this handler.
        Executer.OnAttackReceived += Executer_OnAttackReceived;

        // Snapping holds the executer at its current cell position during the dash.
        Executer.ToggleSnapToDesiredPosition(true, Executer.GetPoint().Position3D());

        AnimationNotifier notifier = Executer.GetComponent<AnimationNotifier>();
        // The hit and push are applied from the animation's skill-hit event, not here, so damage
        // lands on the frame the charge connects.
        notifier.RegistreSkillHitCallback(() =>
        {
            // A Unity object destroyed before the animation event fires compares equal to null;
            // returning avoids touching a dead controller.
            if (this == null)
                return;

            AbstractFighter.AttackResult result = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
            // Action.value is truncated to whole cells, so 2.7 pushes 2 cells; the result table
            // may still change it below.
            result.pushedCells = (int)Action.value;
            Executer.CheckAttackResultTable(ref result);
            Target.ApplyDamage(Executer, result.attackType, result.damage * damageMultiplier, false, true, Target.GetHitAnimation(result), DamageTypes.NONE);

            // With a push, the action only ends once the target leaves its pushed state, so the
            // executer waits for the knockback to finish.
            if (result.pushedCells > 0)
            {
                Target.ChangeStateToPush(result);
                Target.Fsm.OnStateChange += Target_Fsm_OnStateChange;
            }
            else
            {
                EndAction();
            }
        });
    }

    private void Target_Fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        AbstractFighter target = _oldState.owner as AbstractFighter;
        // Leaving PushedState means the knockback is over; the handler unsubscribes before ending
        // so it runs once for this target.
        if (_oldState.GetType() == typeof(AbstractFighter.PushedState))
        {
            target.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
            EndAction();
        }
        else if (_oldState.GetType() == typeof(AbstractFighter.EndStepState) && _newState.GetType() == typeof(AbstractFighter.IdleState))
        {
            AbstractFighter otherTarget = _oldState.owner as AbstractFighter;
            otherTarget.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
            EndAction();
        }
    }

    /// <summary>
    /// This method is triggered when the executer is hit, and ends the action
    /// </summary>
    private void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        Executer.GetComponent<AnimationNotifier>().RemoveSkillHitCallbacks();
        EndAction();
    }

    /// <summary>
    /// Checks if its woth it to execute the charge skill action and where is the best point to execute it, and gets back a weight numer, which is then compared with the others skill action weights, to decide which one to execute
    /// </summary>
    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int result = 0;//return 0 means not worth it to do the skill action

        float pushMultiplier = _target.MyStats.GetStat(StatType.PUSH_MULTIPLIER).GetTotalValue();
        // A push multiplier of 0.01 or less counts as immune to push, making the skill not
        // allowed.
        bool allowedAttack = pushMultiplier > 0.01f && _executer.CanAttackTo(_target);
        // A target under 10% health always gets the top weight, even when the attack itself would
        // not be allowed.
        if (_target.MyLifeModule.GetPercentage() < 0.1f)
            return int.MaxValue;
        else if(!allowedAttack)
            return int.MinValue;

        if (_executer.IsBack(_target))
            result = 2;

        Vector3 direction = (_target.transform.position - _executer.transform.position).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        Vector3 angle = lookRotation.eulerAngles;
        // The cells one and two steps behind the target, along the executer-to-target heading, are
        // the cells the push would use.
        HexCoord nextHex = GFFGrid.GetHexForwardPoint(angle.y, _target.GetPoint(), 0, 1f);

        Vector3 directionOfTarget = lookRotation.eulerAngles;
        HexCoord secondHex = GFFGrid.GetHexForwardPoint(directionOfTarget.y, _target.GetPoint(), 0, 2f);

        GFFGrid grid = CombatManager.Instance.Grid;
        if (grid.IsInsideGrid(nextHex))
        {
            GFFGridCell cell = grid.GetCell(nextHex);
            if (cell.celltype != CellTypes.NONE)
            {
                SkillTrapController trap = cell.AssignedTrap as SkillTrapController;
                // A cell behind the target with no trap, or only the executer's own trap, gives
                // the top weight of 2.
                if (!trap || trap.Executer == _executer)
                    result = 2;
            }
        }

        if (result != 2 && grid.IsInsideGrid(secondHex))
        {

            GFFGridCell cell = grid.GetCell(secondHex);
            if (cell.celltype != CellTypes.NONE)
            {
                SkillTrapController trap = cell.AssignedTrap as SkillTrapController;
                if (!trap || trap.Executer == _executer)
                    result = 2;
            }
        }

        // Otherwise the weight comes from health alone: below the second threshold 2, below the
        // first 1, else 0.
        if (result != 2)
        {
            float percentage = _target.MyLifeModule.GetPercentage();
            if (percentage < lifeUmbral2ForSkillAI)
                result = 2;
            else if (percentage < lifeUmbral1ForSkillAI)
                result = 1;
            else
                result = 0;
        }

        return result;
    }

    protected override void EndAction()
    {
        // Unsubscribes only on the first end, since hits, pushes and state changes can each call
        // EndAction.
        if (!HasFinished())
            Executer.OnAttackReceived -= Executer_OnAttackReceived;
        base.EndAction();
    }

    public override bool CanBeInterrupted()
    {
        return true;
    }

    /// <summary>
    /// Called from the charge animation in order to execute the damage and push logic
    /// </summary>
    private void arm()
    {
        if (this == null)
            return;

        AbstractFighter.AttackResult result = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
        result.pushedCells = (int)Action.value;
        Executer.CheckAttackResultTable(ref result);
        Target.ApplyDamage(Executer, result.attackType, result.damage * damageMultiplier, false, true, Target.GetHitAnimation(result), DamageTypes.NONE);

        if (result.pushedCells > 0)
        {
            Target.ChangeStateToPush(result);
            Target.Fsm.OnStateChange += Target_Fsm_OnStateChange;
        }
        else
        {
            EndAction();
        }
    }
}
