/*
 * Completes a fighter level-up task. The fighter found by target id is promoted when eligible and
 * otherwise levelled up, then the game is saved and the event logged. When the task still has both
 * a target and a source, the promote window opens and the target's first active training task is
 * set back to progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingLevelUpTraskProperty : GFFTaskProperty {
    [System.Serializable]
    public class TaskRequeriments {
        public GFFResourcesCollection[] cost;
        public float time;
    }

    public TaskRequeriments[] requirements;

    override public void DoTaskAction(Reborn.TaskManaging.Task<TaskTypes> _task) {
        base.DoTaskAction(_task);

        FighterData t_data = GameFSM.gameData.fighters.Find(x => x.id == _task.targetId);

        if (t_data == null) return;

        if (t_data.CanPromote())
            FighterManager.Instance.ForcePromoteFighter(t_data);
        else
            FighterManager.Instance.ForceLevelUp(t_data);

        // Saving and tracking happen before the target and source checks, so the level gain is
        // saved even when the UI steps are skipped.
        SaveGameManager.Instance.SaveGameSoftWithUpload("LevelUp");
        EventTracker.Instance.LevelUpGladiator_OLD(t_data);

        if (_task.GetTarget() == null) return;
        if (_task.GetSource() == null) return;

        CityHud.Instance.OpenPromoteFighter(_task.GetTarget().GetComponent<CityFighter>(), true, _task.GetSource() as TrainingBuilding, string.Empty);

        List<Reborn.TaskManaging.Task<TaskTypes>> t_trainingTasks = Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.GetActiveTasks(_task.GetTarget(), TaskTypes.TRAINING);
        if (t_trainingTasks != null && t_trainingTasks.Count > 0)
            t_trainingTasks[0].status = Reborn.TaskManaging.Status.PROGRESS;
    }


    //---------------------------------------------------------------------------------------------------

    override public bool CanCreateTask(AbstractEntity _target, int _level, out string _errorMsg) {
        _errorMsg = string.Empty;
        return true;
    }
    
}
