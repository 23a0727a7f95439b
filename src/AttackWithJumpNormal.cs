/*
 * Jump attack that, after the base hit logic, deals extra skill damage to the target only if the
 * executer ended within one hex of it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class AttackWithJumpNormal : JumpBaseAction
{
    [MethodImpl(MethodImplOptions.NoInlining)]
	protected override void HitAction()
	{
        base.HitAction();
        // Distance 0 or 1 qualifies; the damage is the generated damage times Action.value.
        if (Settworks.Hexagons.HexCoord.Distance(Executer.GetPoint(), Target.GetPoint()) <= 1)
        {
            AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
            Target.ApplyDamage(Executer, attackResult.attackType, attackResult.damage * Action.value);
        }
    }
}
