/*
 * Abstract base for buildings that run timed actions on fighters through the generic task manager.
 * Start subscribes this building to the manager's complete and cancel events, and OnDisable
 * removes those handlers. Subclasses supply the checks and the start of each action through the
 * abstract methods. The shared helpers count active tasks, force a fighter's task to quick
 * completion and compute a time bonus multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public abstract partial class ActionBuilding : Building
{
	public partial class ActionError
	{
	}

	public    GFFTaskProperty taskProperty
	{
		get
		{
			// When remote settings exist, the helper picks between the default and test-B
			// properties using the live Ftue setting; otherwise the default is used.
			if (RemoteSettingsController.Instance != null)
				return TaskPropertiesHelper.GetActionBuildingTaskProperty<TaskTypes>(RemoteSettingsController.Instance.LiveSettings.Ftue, base.taskPropertyDefault, base.taskPropertyTestB) as GFFTaskProperty;
			return base.taskPropertyDefault;
		}
	}

	protected override	void Start()
	{
		base.Start();
		// The base setup runs first, and these handlers are removed again in OnDisable.
		TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
		TaskManager<TaskTypes>.Instance.OnTaskCancel += HandleOnTaskCancel;
	}

	public	virtual	void OnDisable()
	{
		// The guard avoids dereferencing a manager that no longer exists when the building is
		// disabled.
		if (TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
			TaskManager<TaskTypes>.Instance.OnTaskCancel -= HandleOnTaskCancel;
		}
	}

	protected	virtual	void HandleOnTaskCancel(Task<TaskTypes> _task)
	{
        // Reacts only to tasks whose source is this building and whose type is neither PRODUCTION
        // nor JAISSON; overrides share the same filter.
        if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.JAISSON && _task.GetSource() == this)
		{
		}
	}

	protected	virtual	void HandleOnTaskComplete(Task<TaskTypes> _task)
	{
        if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.JAISSON && _task.GetSource() == this)
		{
		}
	}

	public	void QuickCompleteAction(CityFighter _gladiator)
	{
		// Returns without effect when there is no manager, no fighter or no current task.
		// Otherwise the task is fetched by id and set to QUICK_COMPLETED.
		if (TaskManager<TaskTypes>.Instance == null)
			return;
		if (_gladiator == null)
			return;
		if (_gladiator.GetCurrentTask() == null)
			return;
		TaskManager<TaskTypes>.Instance.GetTask(_gladiator.GetCurrentTask().GetId()).ChangeStatus(Status.QUICK_COMPLETED, true);
	}

	public abstract int GetMaxGladiatorsHealing();

	public abstract int GetMaxGladiatorsHealing(int _level);

	public abstract ActionError CanDoAction(CityFighter _gladiator, string _context, bool _showErrors = true);

	public abstract void DoAction(CityFighter _gladiator, string _context, Slider _taskBar = null);

	public abstract void StartAction(CityFighter _gladiator, float _time, GFFResourcesCollection _cost, Slider _taskBar, bool _paidWithHardCoins, int _hardCoins, string _context, bool consumable = false);

	public	int GetActiveActionsInThisBuilding(TaskTypes _taskType)
	{
		return TaskManager<TaskTypes>.Instance.CountActiveTasksFromSource(this, _taskType);
	}

	/// <summary>
	/// This returns the time reduction unchanged, so overriding GetTimeBonusReduction changes this
	/// result too.
	/// </summary>
	public	float GetTotalBonus(BonusTypes _bonusType)
	{
		float timeReductionBonus = GetTimeBonusReduction(_bonusType);
		return timeReductionBonus;
	}

	
	protected	virtual	float GetTimeBonusReduction(BonusTypes _bonusType)
	{
		// The result starts at 1 and is replaced only when GetBonus reports a bonus; for example,
		// a returned 0.8 yields 0.8, and no bonus yields 1.
		float totalTimeBonus = 1.0f;
		float testServerBonus = 1f;
		
		if (GetBonus(_bonusType, true, false, out testServerBonus))
			totalTimeBonus = testServerBonus;

		return totalTimeBonus;
	}
}
