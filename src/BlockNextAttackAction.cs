using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Action that prevents the next attack the targeted enemy is going to receive.
/// </summary>
public class BlockNextAttackAction : ModifyNextAttackReceivedAction
{
    private bool originalResetAttackPointsValue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);
        // The target's own setting is saved so that EndAction can restore it after the block is
        // used.
        originalResetAttackPointsValue = Target.resetAttackerAttackPointsWhenBlock;
        Target.resetAttackerAttackPointsWhenBlock = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void EndAction()
    {
        base.EndAction();
        Target.resetAttackerAttackPointsWhenBlock = originalResetAttackPointsValue;
    }
}
