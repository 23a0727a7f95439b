using UnityEngine;

/// <summary>
/// Sets a spear fighter's counter or block, push and flee points for each defense result. For each
/// attack result, it builds flee points on top of the fighter's current movement points. Each
/// override then defers to the base one.
/// </summary>
public class SpearFighter : AbstractFighter {

    public override void CheckDefenseResultTable(ref AttackResult _attackResult)
    {
        // Preset so the result is a counter before the switch; only EVADE changes it to a block.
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
            // Unnamed defense results push two cells and give one flee point, but register no
            // damage condition.
            default:
                _attackResult.attackType = AttackTypes.COUNTER;
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints = 1;
                break;
        }

        base.CheckDefenseResultTable(ref _attackResult);
    }

    public override void CheckAttackResultTable(ref AttackResult _attackResult)
    {
        // Flee points start from the current consumable movement points, so STRIKE and the default
        // branch add to that rather than replace it; with 3 movement points, STRIKE gives 4 and
        // the default gives 5.
        _attackResult.fleePoints = GetConsumableStatPoints(StatType.MOVEMENT_POINTS);

        switch (_attackResult.successes)
        {
            case (int)AttackResults.ASSAULT:
                break;
            case (int)AttackResults.ATTACK_AIM:
                _attackResult.pushedCells = 1;
                break;
            case (int)AttackResults.CHECK:
                _attackResult.pushedCells = 2;
                break;
            case (int)AttackResults.STRIKE:
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints+= 1;
                break;
            default:
                _attackResult.pushedCells = 2;
                _attackResult.fleePoints+= 2;
                RegisterDamageCondition(damageModifierOnCritic);
                break;
        }

        base.CheckAttackResultTable(ref _attackResult);
    }
}
