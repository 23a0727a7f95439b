/*
 * Taunt variant that, once the base taunt has started, applies a multiplicative modifier to the
 * executer's BACK_DEFENSE_MULTIPLIER stat.
 */
using System.Runtime.CompilerServices;

public class TauntBackDefenseAction : TauntAction
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        Executer.MyStats.GetStat(StatType.BACK_DEFENSE_MULTIPLIER).MultiplicativeModifier(1f);
    }
}
