/*
 * Handles sculptor statue tasks in two stages: a preconfigure task rolls a bonus tier and caches
 * it as BonusData, and an accept task levels the statue and commits that cached bonus to it.
 * DoTaskAction resolves the statue and dispatches to the virtual DoAction, which subclasses
 * extend. CanCreateTask allows a new statue only when there are enough orbs and the sculptor's
 * statue limit is not reached.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSparks.Core;

public partial class SculptorStatueTaskProperty : GFFTaskProperty {
    public override void DoTaskAction(Reborn.TaskManaging.Task<TaskTypes> _task) {
        base.DoTaskAction(_task);

        // fix for saving sculptor statues
        SculptorStatue t_statue = _task.GetTarget() as SculptorStatue ?? CityHud.Instance.sculptorDeployWindow.SculptorStatue;

        if(t_statue == null)
            return;
        DoAction(_task.type, t_statue);

        if (t_statue.BuildingData != null)
            EventTracker.Instance.BuildingActionDDNA(t_statue.BuildingData, "SculptorStatueBuilt", EventTracker.ProcessStatus.COMPLETE, (float)_task.lengthInSeconds, 0, null);
    }
    
    public virtual void DoAction(TaskTypes taskType, SculptorStatue statue)
    {
        switch(taskType)
        {
            case TaskTypes.ACCEPT_STATUE:
            {
                statue.IncreaseBuildingLevel();
                BonusData t_data = GameFSM.gameData.GetCacheBonusData();
                if (t_data != null)
                {
                    // The cached bonus is bound to this statue's id before it is stored, then
                    // refreshed against the statue; global bonuses are also registered game-wide.
                    t_data.buildingId = statue.GetId();
                    GameFSM.gameData.AddSculptorStatueBonus(t_data);
                    t_data.RefreshValue(statue);
                    if (statue.bonusIsGlobal)
                    {
                        GameFSM.gameData.RegisterGlobalStatueBonus(t_data);
                    }
                }
                break;
            }
            case TaskTypes.PRECONFIGURE_STATUE:
            {
                float[] possibleValues = new float[SculptorStatue.POSSIBLE_VALUES_COUNT];
                int counter = 0;
                for(; counter < possibleValues.Length; counter++)
                {
                    // Samples the weight curve at evenly spaced points from 0 to 1. With five
                    // values, t is 0, 0.25, 0.5, 0.75 and 1, and each curve result is mapped
                    // between minChance and maxChance.
                    float t = (float)counter / (possibleValues.Length - 1);
                    float value = statue.weightsCurve.Evaluate(t);
                    possibleValues[counter] = Mathf.Lerp(statue.minChance, statue.maxChance, value);
                }
                // The returned index becomes the bonus tier of a new BonusData, which stays cached
                // until the statue is accepted.
                int index = DRAVOLIN.Singleton<DRAVOLIN.DependentRandom>.instance.WhatProcked(statue.GetId(), possibleValues);
                BonusData data = new BonusData(statue.GetId(), statue.bonusType, index);
                GameFSM.gameData.AddCacheBonusData(data);
                break;
            }
        }
    }

    //---------------------------------------------------------------------------------------------------

    public override bool CanCreateTask(AbstractEntity _target, int _level, out string _errorMsg)
    {
        SculptorStatue t_statue = _target as SculptorStatue;
        bool t_result = true;
        {
            List<Sculptor> t_entities = CityManager.Instance.GetEntitiesOfType<Sculptor>();
            if(t_entities == null || t_entities.Count == 0)
            {
                _errorMsg = "NO SCULPTOR BUILDING FOUND IN CITY ENTITIES";
                return false;
            }
            // Only the first sculptor found sets the limit.
            Sculptor t_sculptor = t_entities[0];

            _errorMsg = null;
            t_result = true;

            // orbs restriction
            t_result = OrbManager.Instance.HasEnoughOrbs(orbCost);

            // global limit
            if(t_result)
            {
                int t_maxStatues = t_sculptor.GetMaxStatues() + 1; // we need to add one since the check is being done before instantiating
                List<SculptorStatue> t_statues = CityManager.Instance.GetEntitiesOfType<SculptorStatue>();
                int t_statuesCount = t_statues.Count;
                // If GetMaxStatues returns 3, the limit is 4, so creation is refused once 4
                // statues exist.
                if(t_statuesCount >= t_maxStatues)
                {
                    _errorMsg = "SCULPTOR_STATUE_GLOBAL_LIMIT";
                    t_result = false;
                }
            }
            else
            {
                // Without enough orbs, the statue limit is never checked.
                _errorMsg = "NOT_ENOUGH_ORBS";
                t_result = false;
            }
        }

        return t_result;
    }
    
}
