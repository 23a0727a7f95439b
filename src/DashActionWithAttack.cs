/*
 * A dash skill that strikes its target once when the executer's animation reports a skill hit,
 * then returns the executer to its starting position, with damage scaled by the action's value.
 */
using DG.Tweening;
using Settworks.Hexagons;
using UnityEngine;
using UnityEngine.UI;

public class DashActionWithAttack : DashAction
{
    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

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

        // A hex distance of 1 means the target is still adjacent to the dash point; a target that
        // has moved away takes no damage, but the executer still returns.
        if (Settworks.Hexagons.HexCoord.Distance(validTargetPoint, Target.GetPoint()) == 1)
        {
            AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);

            Target.ApplyDamage(Executer, attackResult.attackType, attackResult.damage * Action.value, false, true, AbstractFighter.HIT_ANIMATIONS.Front);
        }

        ReturnToPosition();
    }
}
