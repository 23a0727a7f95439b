/*
 * Applies a training consumable to a fighter by adding one training point, then logs the use with
 * the event tracker and achievements and fires the used event. When the new value reaches
 * FighterManager.maxTraining, the fighter's active training task is cancelled. CanBeUsed refuses
 * use once training is at or above that cap.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public class ConsumableTrainingPrefab : ConsumableItemPrefab
{
    protected const string ERROR_MAX_TRAINING = "ERROR_MAX_TRAINING";

    public ConsumableTraining consumableDef;

    #region INITIALIZATION

    public override void CopyInfo(GenericItemDefinition _info)
    {
        // The cast throws if _info is not a ConsumableItemDefinition.
        consumableDef = new ConsumableTraining((ConsumableItemDefinition) _info);
    }

    #endregion

    #region PUBLIC METHODS
    public override GenericItemDefinition GetItemDefinition()
    {
        return consumableDef;
    }

    public override ConsumableItemDefinition GetConsumableItemDefinition()
    {
        return consumableDef;
    }

    public override void UseConsumable(CityFighter _fighter)
    {
        // Nothing caps the increment here, so the cap depends on CanBeUsed being checked first.
        _fighter.Data.training = _fighter.Data.training + 1;

        Task<TaskTypes> trainingTask = TaskManager<TaskTypes>.Instance.GetFirstActiveTask(_fighter, TaskTypes.TRAINING);

        if (trainingTask != null)
        {
            // Check now if we reach the maximum training
            if (_fighter.Data.training == FighterManager.Instance.maxTraining)
            {
                // Cancel the active training task
                trainingTask.ChangeStatus(Status.CANCELLED, true);
            }
        }

        EventTracker.Instance.ItemActioned("FighterWindow", infoPrefabPath, consumableDef.type.ToString());
        AchievementConsumables.AddConsumable(ConsumableType.TRAINING);
        _fighter.ResetTrainingLossTask();
        TriggerUsedEvent(consumableDef.type, _fighter);
    }

    public override string CanBeUsed(CityFighter _fighter)
    {
        string error = null;

        // Returns null when the item is usable, or the error key otherwise.
        if (_fighter.Data.training >= FighterManager.Instance.maxTraining)
        {
            error = ERROR_MAX_TRAINING;
        }

        return error;
    }
    #endregion
}
