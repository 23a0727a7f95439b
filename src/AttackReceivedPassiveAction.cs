/*
 * Shows the passive skill's icon on this fighter's own damage label whenever it receives an attack
 * whose type and attacker's fighter type pass the filters.
 */
using Settworks.Hexagons;
using System;
using UnityEngine;

public class AttackReceivedPassiveAction : PassiveActionController
{
    public AttackTypes attackTypeFilter = AttackTypes.ALL;
    public FighterTypes attackerTypeFilter = FighterTypes.ALL;

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        Executer.OnAttackReceived += Executer_OnAttackReceived;
    }


    /// <summary>
    /// Undoes the subscription made in StartExecutingAction so the handler stops firing once the
    /// component is disabled.
    /// </summary>
    private void OnDisable()
    {
        Executer.OnAttackReceived -= Executer_OnAttackReceived;
    }

    private void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {

        // ALL on a filter lets any value through; otherwise the attack type and the attacker's
        // fighter type must match exactly.
        if (attackTypeFilter == AttackTypes.ALL || attackTypeFilter == _attackType)
        {

            if (attackerTypeFilter == FighterTypes.ALL)
            {
                GFFLabelManager.Instance.SetNextImageForLabel(Executer.transform, PassiveSkillSO.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
            }
            else
            if (attackerTypeFilter == _other.type)
            {
                GFFLabelManager.Instance.SetNextImageForLabel(Executer.transform, PassiveSkillSO.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
            }
        }
    }

}
