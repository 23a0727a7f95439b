using UnityEngine;

/// <summary>
/// Sets a shield fighter's push, flee points and attack type for each attack and defense result in
/// code, then hands the result to the base override. Values are assigned, not added, so they
/// overwrite whatever the result already held.
/// </summary>
public class ShieldFighter : AbstractFighter  {

    public override void CheckDefenseResultTable(ref AttackResult _attackResult)
    {
        switch (_attackResult.successes)
        {
            // Only an evade yields a block; every other branch sets a counter.
            case (int)DefenseResults.EVADE:
                _attackResult.attackType = AttackTypes.BLOCK;

                break;
            case (int)DefenseResults.DISARM_ATTEMPT:
                _attackResult.attackType = AttackTypes.COUNTER;

                break;
            case (int)DefenseResults.SHIELD_RUSH:
                _attackResult.attackType = AttackTypes.COUNTER;
                _attackResult.pushedCells = 1;

                break;
            case (int)DefenseResults.AIM:
                _attackResult.attackType = AttackTypes.COUNTER;
                _attackResult.pushedCells = 2;

                break;
            case (int)DefenseResults.REPOSITION:
                _attackResult.attackType = AttackTypes.COUNTER;
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints = 1;

                break;
            // Any defense result beyond the named ones pushes two cells, grants one flee point and
            // registers damageModifierOnCritic.
            default:
                _attackResult.attackType = AttackTypes.COUNTER;
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints = 1;

                RegisterDamageCondition(damageModifierOnCritic);
                break;
        }
        base.CheckDefenseResultTable(ref _attackResult);
    }

    public override void CheckAttackResultTable(ref AttackResult _attackResult)
    {
        switch (_attackResult.successes)
        {
            // NONE and ASSAULT leave the result untouched.
            case (int)AttackResults.NONE:
            case (int)AttackResults.ASSAULT:
                break;
            // Pushes grow with the result: ATTACK_AIM gives 1 cell, CHECK 2, and STRIKE 2 plus one
            // flee point.
            case (int)AttackResults.ATTACK_AIM:
                _attackResult.pushedCells = 1;
                break;
            case (int)AttackResults.CHECK:
                _attackResult.pushedCells = 2;
                break;
            case (int)AttackResults.STRIKE:
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints = 1;
                break;
            // Unlisted results match STRIKE and also register damageModifierOnCritic.
            default:
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints = 1;
                RegisterDamageCondition(damageModifierOnCritic);
                break;
        }
        base.CheckAttackResultTable(ref _attackResult);
    }
}
