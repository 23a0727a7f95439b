/*
 * Shows the passive skill's icon on the damage label of each target this fighter attacks, when the
 * attack type and the target's fighter type pass the filters.
 */
using Settworks.Hexagons;
using System;
using UnityEngine;

public class AttackPassiveAction : PassiveActionController
{
    public AttackTypes attackTypeFilter = AttackTypes.ALL;
    public FighterTypes attackerTypeFilter = FighterTypes.ALL;

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        Executer.OnAttack += Executer_OnAttackDone;
    }


    private void OnDisable()
    {
        Executer.OnAttack -= Executer_OnAttackDone;
    }

    AbstractFighter.AttackResult Executer_OnAttackDone(AbstractFighter.AttackResult _attackResult)
    {
        // ALL on either filter lets every attack type or fighter type through; otherwise the value
        // must match exactly. The result is returned unchanged, so this hook only adds the icon.
        if (attackTypeFilter == AttackTypes.ALL || attackTypeFilter == _attackResult.attackType )
        {
            
            if( attackerTypeFilter == FighterTypes.ALL )
            {
                GFFLabelManager.Instance.SetNextImageForLabel(_attackResult.target.transform, PassiveSkillSO.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);

            }
            else
            if ( _attackResult.target.type == attackerTypeFilter)
            {
                GFFLabelManager.Instance.SetNextImageForLabel(_attackResult.target.transform, PassiveSkillSO.spriteIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
            }
        }

        return _attackResult;

    }

}
