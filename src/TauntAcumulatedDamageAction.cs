/*
 * Taunt variant that, once the base taunt has started, applies the configured passive skill to the
 * executer through the skills manager.
 */
using System.Runtime.CompilerServices;

public class TauntAcumulatedDamageAction : TauntAction
{
    public PassiveSkillSO accumulateDamageSkill;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);
        CombatManager.Instance.SkillsManager.ApplyPassiveSkill(accumulateDamageSkill, Executer, null, true, false);
    }
}
