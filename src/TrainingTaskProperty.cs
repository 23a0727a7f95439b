/*
 * Runs fighter training tasks. The nested requirements class interpolates time and cost by
 * training level. On completion the fighter's training rises by one, up to the manager's maximum,
 * and the handler reports the event, may mark the training booster and saves.
 */
using UnityEngine;

public partial class TrainingTaskProperty : GFFTaskProperty {
    [System.Serializable]
    public partial class TaskBaseRequirements {
      public float GetTaskTime(int _trainingLevel, float _buildingTimeFactor)
      {
        // The level is normalized by maxTraining - 1: minTime 60, maxTime 300, maxTraining 5 and
        // level 2 give t = 0.5 and 180 seconds before the factor. Mathf.Lerp clamps t, so higher
        // levels stay at maxTime.
        return Mathf.Lerp(minTime, maxTime, (float)_trainingLevel / (FighterManager.Instance.maxTraining - 1)) * _buildingTimeFactor;
      }

      public GFFResourcesCollection GetTaskCost(int _trainingLevel)
      {
        // Uses the same interpolation as the time, truncated to an int; the cost type always comes
        // from minCost.
        int t_cost = (int)Mathf.Lerp(minCost.quantity, maxCost.quantity, (float)_trainingLevel / (FighterManager.Instance.maxTraining - 1));
        return new GFFResourcesCollection(minCost.type, t_cost);
      }
    }

    override public void DoTaskAction(Reborn.TaskManaging.Task<TaskTypes> _task) {
        base.DoTaskAction(_task);

        if (_task.type == TaskTypes.TRAINING) {
            FighterData t_data = GameFSM.gameData.fighters.Find(x => x.id == _task.targetId);

            if (t_data == null) return;

            GFFResourcesCollection[] t_payment = null;
            if (_task.status == Reborn.TaskManaging.Status.QUICK_COMPLETED)
              t_payment = GFFResourcesManager.Instance.GetLastPayment();
            Building b = _task.GetSource() as Building;
            if (b != null)
                EventTracker.Instance.GladiatorActionDDNA(t_data, "gladiatorTrain", EventTracker.ProcessStatus.COMPLETE, (float)_task.GetTimeInSecondsFromCreation(), b, 0, null, t_payment);

            // A fighter already at the maximum gains nothing, but the save below still runs.
            if (t_data.training < FighterManager.Instance.maxTraining) {
                t_data.training++;
                AchievementsManager.Instance.IncreaseValue("TRAINIG_ACHIEVEMENT", 1);

                // Only switches the flag on, and only when it is off, the manager exists and a
                // training booster is active.
                if (!t_data.isTrainingBoosterActive && BoosterManager.Instance != null && BoosterManager.Instance.CheckIfBoosterTypeIsActive(BoosterType.TRAINING))
                    t_data.isTrainingBoosterActive = true;
            }

            SaveGameManager.Instance.SaveGameSoftWithUpload("Training");
        }
    }


    //---------------------------------------------------------------------------------------------------

    override public bool CanCreateTask(AbstractEntity _target, int _level, out string _errorMsg) {
        _errorMsg = string.Empty;
        return true;
    }
    
}
