using UnityEngine;

/// <summary>
/// Hard-codes a two-handed fighter's attack type, push and flee points for each defense result, and
/// its push and flee points for each attack result, then passes the result to the base override;
/// assigned values overwrite earlier ones.
/// </summary>
public class TwoHandFighter : AbstractFighter  {

    public override void CheckDefenseResultTable(ref AttackResult _attackResult)
    {
        // Preset to counter; only EVADE turns the result into a block.
        _attackResult.attackType = AttackTypes.COUNTER;

        switch (_attackResult.successes)
        {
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
            // Unnamed defense results push two cells, give one flee point and register
            // damageModifierOnCritic.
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
            // ASSAULT leaves the result as it came in.
            case (int)AttackResults.ASSAULT:
                break;
            case (int)AttackResults.ATTACK_AIM:
                _attackResult.pushedCells = 1;
                break;
            // CHECK already grants a flee point here, with a one-cell push; STRIKE raises the push
            // to two.
            case (int)AttackResults.CHECK:
                _attackResult.pushedCells = 1;
                _attackResult.fleePoints = 1;
                break;
            case (int)AttackResults.STRIKE:
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints = 1;
                break;
            // Any other attack result matches STRIKE and also registers damageModifierOnCritic.
            default:
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints = 1;

                RegisterDamageCondition(damageModifierOnCritic);
                break;
        }
        // Called last so the base override sees these values.
        base.CheckAttackResultTable(ref _attackResult);
    }
}
