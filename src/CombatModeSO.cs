/*
 * Base asset for combat modes, with a by-ref result hook that does nothing by default.
 */
using UnityEngine;

public abstract class CombatModeSO : ScriptableObject
{
    public virtual void DoCustomOperationsBeforeProccesingMatch(ref MatchResult _result)
    {}
}
