/*
 * Extends the statue task handling. After the base action, a preconfigure picks one random combat
 * stat and records its name on the cached bonus data. Every action, of any type, then makes all
 * city fighters recompute their stats.
 */
using GameSparks.Api.Requests;
using UnityEngine;

public partial class SculptorStatueFighterStatsTaskProperty : SculptorStatueTaskProperty {
    override public void DoTaskAction(Reborn.TaskManaging.Task<TaskTypes> _task)
    {
        base.DoTaskAction(_task);
    }
    public override void DoAction(TaskTypes taskType, SculptorStatue statue)
    {
        base.DoAction(taskType, statue);

        if(taskType == TaskTypes.PRECONFIGURE_STATUE)
        {
            FighterStatSO bonus = possibleCombatStats[Random.Range(0, possibleCombatStats.Length)];
            BonusData cacheBonusData = GameFSM.gameData.GetCacheBonusData();
            if(cacheBonusData != null)
                cacheBonusData.randomProperty = bonus.name.ToString();
        }

        foreach(CityFighter fighter in CityManager.Instance.fighterEntities)
        {
            fighter.RefreshStats();
        }
    }
}
