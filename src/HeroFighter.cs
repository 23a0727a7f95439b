/*
 * Resolves a hero's attack and defense results through serialized response tables rather than
 * fixed values. Each override picks one AttackResponse by the result's successes, merges it into
 * the AttackResult through ApplyDefenseResultTable, and then calls the base override with the
 * modified result. Defense results are always turned into counters first.
 */
using System;
using UnityEngine;

public partial class HeroFighter : AbstractFighter {
    /// <summary>
    /// Used by CheckAttackResultTable, where the number does not follow the AttackResults order:
    /// ASSAULT uses response 1, ATTACK_AIM 2, CHECK 3, STRIKE 4, SHIELD_RUN 5, and any other result
    /// uses Default.
    /// </summary>
    public AttackResponse attackResultResponse1 = new AttackResponse();
    public AttackResponse attackResultResponse2 = new AttackResponse();
    public AttackResponse attackResultResponse3 = new AttackResponse();
    public AttackResponse attackResultResponse4 = new AttackResponse();
    public AttackResponse attackResultResponse5 = new AttackResponse();
    public AttackResponse attackResultResponseDefault = new AttackResponse();
    /// <summary>
    /// Used by CheckDefenseResultTable in DefenseResults order: EVADE 1, DISARM_ATTEMPT 2,
    /// SHIELD_RUSH 3, AIM 4, REPOSITION 5, and any other result uses Default.
    /// </summary>
    public AttackResponse defenseResultResponse1 = new AttackResponse();
    public AttackResponse defenseResultResponse2 = new AttackResponse();
    public AttackResponse defenseResultResponse3 = new AttackResponse();
    public AttackResponse defenseResultResponse4 = new AttackResponse();
    public AttackResponse defenseResultResponse5 = new AttackResponse();
    public AttackResponse defenseResultResponseDefault = new AttackResponse();


    [Serializable]
    public class AttackResponse
    {
        public int[] availableAttackTypes;

        public int pushedCells;
        public int fleePoints;
        public DamageCondition.DamageConditionSerializable damageModifierOnCritic;
        /// <summary>
        /// When true, the response's fleePoints is added to the result's; when false, it replaces
        /// it.
        /// </summary>
        public bool adittionFleePoints;
        public bool registerDamageConditions;

    }
   
    public override void CheckDefenseResultTable(ref AttackResult _attackResult)
    {
        // Set before the switch so every defense result, the default included, becomes a counter,
        // since no response can change attackType.
        _attackResult.attackType = AttackTypes.COUNTER;

        switch (_attackResult.successes)
        {
            case (int)DefenseResults.EVADE:
                ApplyDefenseResultTable(ref _attackResult, defenseResultResponse1);
                break;
            case (int)DefenseResults.DISARM_ATTEMPT:
                ApplyDefenseResultTable(ref _attackResult, defenseResultResponse2);
                break;

            case (int)DefenseResults.SHIELD_RUSH:
                ApplyDefenseResultTable(ref _attackResult, defenseResultResponse3);
                break;
            case (int)DefenseResults.AIM:
                ApplyDefenseResultTable(ref _attackResult, defenseResultResponse4);
                break;
            case (int)DefenseResults.REPOSITION:
                ApplyDefenseResultTable(ref _attackResult, defenseResultResponse5);
                break;

            default:
                ApplyDefenseResultTable(ref _attackResult, defenseResultResponseDefault);
                break;
        }

        // Runs after the table so the base override sees the merged push, flee points and attack
        // type.
        base.CheckDefenseResultTable(ref _attackResult);
    }

    public override void CheckAttackResultTable(ref AttackResult _attackResult)
    {
        switch (_attackResult.successes)
        {
            case (int)AttackResults.CHECK:
                ApplyDefenseResultTable(ref _attackResult, attackResultResponse3);
                break;
            case (int)AttackResults.STRIKE:
                ApplyDefenseResultTable(ref _attackResult, attackResultResponse4);
                break;
            case (int)AttackResults.ATTACK_AIM:
                ApplyDefenseResultTable(ref _attackResult, attackResultResponse2);
                break;
            case (int)AttackResults.SHIELD_RUN:
                ApplyDefenseResultTable(ref _attackResult, attackResultResponse5);
                break;
            case (int)AttackResults.ASSAULT:
                ApplyDefenseResultTable(ref _attackResult, attackResultResponse1);
                break;
            default:
                ApplyDefenseResultTable(ref _attackResult, attackResultResponseDefault);
                break;
        }

        // Runs after the table so the base override sees the merged push and flee points.
        base.CheckAttackResultTable(ref _attackResult);
    }

    /// <summary>
    /// Shared by the attack and defense lookups; it changes pushedCells, fleePoints and,
    /// optionally, damage conditions, but never attackType.
    /// </summary>
    private void ApplyDefenseResultTable(ref AttackResult attackResult, AttackResponse attackResponse)
    {
        // A push already on the result wins; the table's push only fills a zero.
        if (attackResult.pushedCells == 0)
            attackResult.pushedCells = attackResponse.pushedCells;

        // Example: result flee 1 and response flee 2 give 3 when adding and 2 when replacing.
        if (attackResponse.adittionFleePoints)
            attackResult.fleePoints += attackResponse.fleePoints;
        else
            attackResult.fleePoints = attackResponse.fleePoints;

        if (attackResponse.registerDamageConditions)
            RegisterDamageCondition(attackResponse.damageModifierOnCritic);
    }
}
