/*
 * A dash skill whose hit pushes the target back by a number of cells taken from the action's
 * value. The skill-hit animation event calls HitAction, which damages an adjacent target and, when
 * a push follows, listens to the target's state machine until the push is over. Update ends the
 * action once the push is over and the executer is back in place, or at once if the target dies.
 */
using DG.Tweening;
using Settworks.Hexagons;
using UnityEngine;
using UnityEngine.UI;

public class DashActionWithPush : DashAction
{
    public float damageMultiplier = 1f;
    public ChargeActionController chargeAction;
    private bool pushEnded;

    public override void StartExecutingAction(System.Action _callback)
    {
        pushEnded = false;
        base.StartExecutingAction(_callback);

        // Set after the base call, so reaching the starting position no longer ends the action by
        // itself; Update decides when it ends.
        endActionWhenReturnToPosition = false;

        Executer.GetComponent<AnimationNotifier>().RegistreSkillHitCallback(() =>
        {
            if (this == null)
                return;
            HitAction();
        });
    }

    private void HitAction()
    {
        Executer.MyCombatStatistics.attacksDone++;

        if (Settworks.Hexagons.HexCoord.Distance(validTargetPoint, Target.GetPoint()) == 1)
        {
            if (this == null)
                return;

            AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
            // The action value is truncated to whole cells; for example, 2.7 pushes 2 cells.
            attackResult.pushedCells = (int)Action.value;
            Executer.CheckAttackResultTable(ref attackResult);

            Target.ApplyDamage(Executer, attackResult.attackType, attackResult.damage * damageMultiplier, false, true, Target.GetHitAnimation(attackResult));

            if (attackResult.pushedCells > 0)
            {
                Target.ChangeStateToPush(attackResult);
                Target.Fsm.OnStateChange += Target_Fsm_OnStateChange;
            }
            else
            {
                pushEnded = true;
            }
        }
        else
        {
            pushEnded = true;
        }

        ReturnToPosition();
    }

    protected override void Update()
    {
        base.Update();
        if((pushEnded && returnToPositionCompleted) || Target.IsDead())
        {
            EndAction();
        }
    }

    private void Target_Fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        AbstractFighter target = null;
        // Leaving PushedState, or moving from EndStepState to IdleState, marks the push as over,
        // and the handler then unsubscribes itself.
        if (_oldState.GetType() == typeof(AbstractFighter.PushedState))
        {
            target = _oldState.owner as AbstractFighter;
        }
        else if(_oldState.GetType()==typeof(AbstractFighter.EndStepState) && _newState.GetType() == typeof(AbstractFighter.IdleState))
        {
            target = _oldState.owner as AbstractFighter;
            target.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
            pushEnded = true;
        }

        if(target != null)
        {
            target.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
            pushEnded = true;
        }
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        return chargeAction.EvaluateWeightForAI(_executer, _target, _triggerTarget, _position, _activeSkill, _trigger);
    }
}
