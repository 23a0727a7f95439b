/*
 * Grants skill points equal to the action value to the executer's side, the player pool or the
 * enemy pool, when it starts and again each time the next round is configured, showing the skill
 * icon each time. Removal, also triggered when the combat manager reports the executer removed,
 * unsubscribes both events and subtracts the value once.
 */
using UnityEngine;

public class TacticPointsAction : PassiveActionController
{

    public override void StartExecutingAction(System.Action _callback)
    {

        base.StartExecutingAction(_callback);               
        CombatManager.Instance.OnFighterRemoved += HandleOnFighterRemoved;
        CombatManager.Instance.OnNextRoundConfigured += CombatManager_Instance_OnNextRoundConfigured;
        AddSkillPoints();


    }

    private void AddSkillPoints()
    {
        if (Executer.IsPlayer)
        {
            // The action value is cast to int, so a value of 2.9 adds 2 points.
            CombatManager.Instance.skillPointsManagerPlayer.AddSkillPoints((int)Action.value, false);
        }
        else
        {
            CombatManager.Instance.skillPointsManagerEnemy.AddSkillPoints((int)Action.value, false);
        }

		GFFLabelManager.Instance.ShowIcon(Executer.transform, PassiveSkillSO.spriteIcon, null);
    }

    private void CombatManager_Instance_OnNextRoundConfigured(bool _gameOver)
    {
       AddSkillPoints();
    }

    protected override void RemoveAction(bool _manual, bool _autoDestroy = true)
    {
        base.RemoveAction(_manual, _autoDestroy);
        CombatManager.Instance.OnFighterRemoved -= HandleOnFighterRemoved;
        CombatManager.Instance.OnNextRoundConfigured -= CombatManager_Instance_OnNextRoundConfigured;

        if (Executer.IsPlayer)
        {
            CombatManager.Instance.skillPointsManagerPlayer.SubstractSkillPoints((int)Action.value);
        }
        else
        {
            CombatManager.Instance.skillPointsManagerEnemy.SubstractSkillPoints((int)Action.value);
        }
    }

    private void HandleOnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
    {
        // Removals of other fighters are ignored; RemoveAction(true) marks this as a manual
        // removal and leaves auto-destroy at its default.
        if (_fighter == Executer)
        {
            RemoveAction(true);
        }
    }

   

}
