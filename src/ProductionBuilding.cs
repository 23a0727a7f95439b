/*
 * Models a building that fills its storage over time by running a PRODUCTION task from
 * TaskManager. The task's progress from 0 to 1 is the storage fill level, and its length is the
 * number of seconds needed to fill the current level's capacity at the bonus-adjusted rate. Each
 * frame the progress is polled so the minimum-reached and full events fire once per crossing.
 * Collecting resources hands the stored amount to GFFResourcesManager and restarts the task.
 * Task-manager events restart or replace the task, and bonus changes rescale its length.
 */
using UnityEngine;
using Reborn.TaskManaging;
using System.Collections.Generic;

public partial class ProductionBuilding : Building
{
    /// <summary>
    /// Raised from CacheAndNotifyCapacities once each time storage goes from not full to full.
    /// </summary>
    public delegate void MaxCapacity(ProductionBuilding _building);
    public event MaxCapacity OnMaxCapacity;

    public delegate void MinResourcesReached(ProductionBuilding _building);
    /// <summary>
    /// Raised once per crossing of the minimum threshold, either from Update polling or from
    /// IsMinimumCapacityReached.
    /// </summary>
    public event MinResourcesReached OnMinResourcesReached;

    public delegate void ResourcesCollected(ProductionBuilding _building);
    /// <summary>
    /// Raised at the end of CollectResources, only when its restart branch runs.
    /// </summary>
    public event ResourcesCollected OnResourcesCollected;

    /// <summary>
    /// Seconds per hour, used to turn the per-second rate into an hourly figure.
    /// </summary>
    private const float SECONDS_HOURS_RATIO = 3600;

    protected override void Awake()
    {
        base.Awake();
        // Starts unflagged so the first poll that finds enough stock can raise
        // OnMinResourcesReached.
        minimumReached = false;
    }

    protected override void Start()
    {
        base.Start();

        // Don't continue so that only the Initial Action shows on spectate mode
        if (GameFSM.Instance.isSpectator)
        {
            return;
        }

        // Starts from empty unless the building already has an active production task, which is
        // reused and resumed instead; nothing starts while the building is unplaced or upgrading.
        StartToProduce(0);
    }

	void OnEnable () 
    {
        // Don't continue so that only the Initial Action shows on spectate mode
        if (GameFSM.Instance.isSpectator)
        {
            return;
        }
        
        TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
	}
		
	void OnDisable ()
    {
        // Don't continue so that only the Initial Action shows on spectate mode
        if (GameFSM.Instance.isSpectator)
        {
            return;
        }

        // Skips unsubscribing when the task manager instance is already gone.
        if (TaskManager<TaskTypes>.Instance == null)
        {
            return;
        }

        TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
        TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
    }

    protected override void Update()
    {
        base.Update();
        // Polled every frame so the threshold events fire shortly after progress crosses them.
        CacheAndNotifyCapacities();
    }

    private void CacheAndNotifyCapacities()
    {
		// With no production task there is nothing to measure, so both flags keep their last
		// value.
		if (currentproductionTask != null) 
		{
			float p = currentproductionTask.GetProgress();
			// A minimumProgress of 0 means any whole resource counts. With capacity 100, progress
			// 0.005 stores 0, but 0.01 stores 1 and raises the event. In this branch polling never
			// clears the flag; only CollectResources resets it.
			if (minimumProgress == 0) 
			{
				if (!minimumReached) 
				{
					minimumReached = GetStoredResources() > 0;
					if (minimumReached && OnMinResourcesReached != null) 
					{
						OnMinResourcesReached (this);
					}
				}
			} 
			else 
			{
				// Otherwise raw progress is compared with the threshold, and the flag is cleared
				// when progress falls back below it so the event can fire again.
				if (!minimumReached && p >= minimumProgress) 
				{
					minimumReached = true;
					if (OnMinResourcesReached != null) 
					{
						OnMinResourcesReached (this);
					}
				}
				else if (minimumReached && p < minimumProgress) 
				{
					minimumReached = false;
				}
			}
		}
		else
		{
			return;
		}

        // Same edge detection for full storage, driven by IsFilled.
        if (!maximumReached && IsFilled())
        {
            maximumReached = true;
            if (OnMaxCapacity != null)
            {
                OnMaxCapacity(this);
            }
        }
        else if (maximumReached && !IsFilled())
        {
            maximumReached = false;
        }
    }

    /// <summary>
    /// Returns false and leaves currentproductionTask unchanged when the building is not placed or
    /// an upgrade is running. HandleOnTaskComplete calls it again once an upgrade task completes.
    /// </summary>
    private bool StartToProduce(float _initialProgress)
    {
        if(!IsPlaced())
        {
            return false;
        }

        if (IsUpgradeActive())
        {
            return false;
        }

        List<Task<TaskTypes>> activeTask = TaskManager<TaskTypes>.Instance.GetActiveTasks(this);
        // A new task is created only when the building has no active tasks at all. Otherwise the
        // first active PRODUCTION task is adopted and resumed if paused, and _initialProgress is
        // ignored.
        if (activeTask.Count == 0)
        {
            currentproductionTask = TaskManager<TaskTypes>.Instance.CreateTask(this, TimeToFillCapacity(), TaskTypes.PRODUCTION, false, buildTaskProperty, false, this);
            currentproductionTask.SetProgress(_initialProgress);
        }
        else
        {
            currentproductionTask = TaskManager<TaskTypes>.Instance.GetActiveTasks(this, TaskTypes.PRODUCTION)[0];

            if(currentproductionTask.status == Status.PAUSED)
            {
                currentproductionTask.ChangeStatus(Status.PROGRESS, true);
            }
        }

        return true;
    }

    public void CollectResources(string _context)
    {
        // The stored amount is read before TryAdd, and the task is touched only when TryAdd
        // returns a positive count.
        int quantity = GetStoredResources();

        int resourcesNotAdded = GFFResourcesManager.Instance.TryAdd(resource, quantity, transform, false, true, true);

        if (resourcesNotAdded > 0)
        {
            int added = quantity - resourcesNotAdded;

            EventTracker.Instance.AddResource(resource, quantity, EventTracker.ResourcesEventsTypes.City, _context);

            float remainingProgress = 0;
            if (added > 0)
            {
                // New progress is the added amount over capacity; for example, capacity 200 with
                // 50 added gives 0.25.
                remainingProgress = (float)added / GetCapacity();
            }

            currentproductionTask.ChangeStatus(Status.CANCELLED, true);
            bool started = StartToProduce(remainingProgress);
            // If StartToProduce refuses, this flag is computed from the cancelled task, and the
            // reference is then dropped.
            minimumReached = currentproductionTask.GetProgress() > minimumProgress;
            if (!started)
            {
                currentproductionTask = null;
            }

            if (OnResourcesCollected != null) 
            {
                OnResourcesCollected(this);
            }
        }
    }

    public int GetStoredResources()
    {
        int intStoredResources = 0;

        if (currentproductionTask != null)
        {
            float normalizedCapacity = currentproductionTask.GetProgress();
            // Flooring drops partial units: capacity 250 at progress 0.41 gives 102.
            intStoredResources = Mathf.FloorToInt(GetCapacity() * normalizedCapacity);
        }
        else
        {
            intStoredResources = 0;
        }
        return intStoredResources;
    }

    public float GetNormalizedStorageCapacity()
    {
        // Progress from 0 to 1, or 0 when no task is tracked.
        float normalizedResources = currentproductionTask == null ? 0 : currentproductionTask.GetProgress();

        return normalizedResources;
    }

    private double TimeToFillCapacity()
    {
        // Seconds to fill at the current rate: capacity 120 at 0.6 per second gives 200. For
        // out-of-range levels both values are 0, and the float division yields NaN instead of
        // throwing.
        return (GetCapacity() / GetProductionRatioInSeconds());
    }

    public int GetCapacity()
    {
        // Levels start at 1, while productionLevels is indexed from 0.
        return GetCapacity(GetLevel() - 1);
    }
    public int GetCapacity(int _level)
    {
        // Out-of-range levels give a capacity of 0.
        if (_level >= productionLevels.Length || _level < 0)
        {
            return 0;
        }

        return productionLevels[_level].maxCapacity;
    }

    public float GetProductionRatioInSeconds()
    {
        return GetProductionRatioInSeconds(GetLevel() - 1);
    }

    public float GetProductionRatioInSeconds(int _level)
    {
        if (_level >= productionLevels.Length || _level < 0)
        {
            return 0;
        }

        float bonusPercent = 0;
        // bonusPercent is a fraction added on top of the base rate: a base of 0.5 per second with
        // a bonus of 0.2 gives 0.5 + 0.1 = 0.6.
        GetBonus(BonusTypes.PRODUCTION, true, true, out bonusPercent);
        float productionPerSecond = productionLevels[_level].ratioPerSecond;

        return productionPerSecond + (productionPerSecond * bonusPercent);
    }

	public int GetProductionRatioInHours()
	{
		return GetProductionRatioInHours (GetLevel () - 1);
	}

	public int GetProductionRatioInHours(int _level)
	{
		// A rate of 0.6 per second becomes 2160 per hour, and the result is floored.
		return Mathf.FloorToInt (GetProductionRatioInSeconds(_level) * SECONDS_HOURS_RATIO);
	}

    public bool IsFilled()
    {
        bool filled = false;

        // Exact equality works because the stored amount is floored, so capacity 100 counts as
        // full only at progress 1.0; at 0.995 it stores 99. A capacity of 0 with no task also
        // counts as filled.
        if (GetStoredResources() == GetCapacity())
        {
            filled = true;
        }

        return filled;
    }

    public bool IsMinimumCapacityReached()
    {
        // Re-evaluates before answering so callers see current progress without waiting for
        // Update; this can raise the events as a side effect.
        CacheAndNotifyCapacities();
        return minimumReached;
    }

    public bool AreWarehousesFilled()
    {
        float diff = GetGeneralCapacityDiff();
        float resources = GetStoredResources();

        // True when the manager's capacity difference for the stored amount is exactly its
        // negation, for example 30 stored and a difference of -30.
        return (diff == -resources);
    }

    public float GetGeneralCapacityDiff()
    {
        return GetGeneralCapacityDiff(resource, GetStoredResources());
    }

    private float GetGeneralCapacityDiff(ResourceTypes _resource, int _quantityToAdd)
    {
        return GFFResourcesManager.Instance.GetCapacityDiff(_resource, _quantityToAdd);
    }

    private void HandleOnTaskAdded(Task<TaskTypes> _task)
    {
        // A newly added PRODUCTION task for this building replaces the tracked one, which is
        // cancelled and forgotten.
        if (_task.type == TaskTypes.PRODUCTION && _task.GetTarget() == this)
        {
            if (currentproductionTask != null)
            {
                currentproductionTask.ChangeStatus(Status.CANCELLED, true);
                currentproductionTask = null;
            }
        }
    }

    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if ((_task.type == TaskTypes.PRODUCTION || _task.type == TaskTypes.UPGRADE) && _task.GetTarget() == this)
        {
            // Restarts production from empty once a fill cycle finishes, and (resumes) it once a build or upgrade ends.
            StartToProduce(0);
        }
    }

    public override void ClearBonus(SculptorStatue _statue) 
    {
        if(IsPlaced())
        {
            base.ClearBonus (_statue);

            // The production rate includes bonuses, so the running task's length is recomputed
            // after a bonus is removed.
            RefreshActions ();
        }
    }

    public override bool RegisterBonus(SculptorStatue _statue) 
    {
        if (!IsPlaced())
        {
            return false;
        }

        bool registerResult = base.RegisterBonus(_statue);
        if (!registerResult) 
        {
            return false;
        }

        // Only a successful registration rescales the task.
        RefreshActions ();
        return registerResult;
    }

    public override void RefreshActions() 
    {
        base.RefreshActions ();
        if (currentproductionTask != null) 
        {
            // Task length follows TimeToFillCapacity, which depends on level capacity and the
            // bonus-adjusted rate.
            currentproductionTask.ChangeLength((float)TimeToFillCapacity());
        }
    }

    [System.Serializable]
    public partial class ProductionBuildingLevel
    {
        /// <summary>
        /// Per-level entry, indexed by level minus one; ratioPerSecond is the base rate before
        /// bonuses.
        /// </summary>
        public int maxCapacity;
        public float ratioPerSecond;
    }
}
