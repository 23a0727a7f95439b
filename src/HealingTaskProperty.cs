/*
 * Heals fighters when a healing task completes. The nested levels class scales time and cost by
 * missing health. The completion handler restores the fighter to full health, reports the action
 * and raises an achievement counter.
 */
using UnityEngine;
using GameSparks.Core;

public partial class HealingTaskProperty : GFFTaskProperty {
    [System.Serializable]
    public partial class HealingTaskPropertyLevels {
      public float GetTaskTime(float _normalizedHealth, float _buildingTimeFactor)
      {
        // Time shrinks as health rises: healingTime 100, health 0.25 and factor 2 give 100 × 0.75
        // × 2 = 150, and full health gives 0.
        return healingTime * (1 - _normalizedHealth) * _buildingTimeFactor;
      }

      public GFFResourcesCollection GetTaskCost(float _normalizedHealth)
      {
        // The cast truncates, so quantity 15 at health 0.9 is 1.5, which becomes 1.
        int t_cost = (int)(cost.quantity * (1 - _normalizedHealth));
        return new GFFResourcesCollection(cost.type, t_cost);
      }
	}
  
    override public void DoTaskAction(Reborn.TaskManaging.Task<TaskTypes> _task) {
        base.DoTaskAction(_task);

        if (_task.type == TaskTypes.HEALING) {
            FighterData t_data = GameFSM.gameData.GetFighter(_task.targetId);
        
            if (t_data == null) return;
        
            GFFResourcesCollection[] t_payment = null;
            // The last payment is attached to the event only for quick completions; otherwise null
            // is passed.
            if (_task.status == Reborn.TaskManaging.Status.QUICK_COMPLETED)
              t_payment = GFFResourcesManager.Instance.GetLastPayment();
            Building b = _task.GetSource() as Building;
            if (b != null)
            	EventTracker.Instance.GladiatorActionDDNA(t_data, "gladiatorHeal", EventTracker.ProcessStatus.COMPLETE, (float)_task.GetTimeInSecondsFromCreation(), b, 0, null, t_payment);
            
        
            // Health is normalized, so 1 restores it to full.
            FighterManager.Instance.ModifyHealth(t_data, 1f);
            AchievementsManager.Instance.IncreaseValue("INFIRMARY_ACHIEVEMENT", 1);
        }
    }


    //---------------------------------------------------------------------------------------------------

    override public bool CanCreateTask(AbstractEntity _target, int _level, out string _errorMsg) {
        _errorMsg = string.Empty;
        return true;
    }
    
}
