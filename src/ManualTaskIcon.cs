/*
 * Shows a floating icon over a building while that building has tasks waiting for manual
 * completion, and lets the player complete them from the icon's buttons or by selecting the
 * building. Setup binds an icon to one building, registers it in a static registry keyed by the
 * building data id, and subscribes to task manager and button events. Each completion,
 * cancellation or manual finish of a task from that building re-runs CheckState, which picks the
 * visible button and opens or closes the icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class ManualTaskIcon : GFFUIFloat
{
	private bool HasBuilding => building != null;

	/// <summary>
	/// Empties the shared registry, so ManualTaskIconAlreadyExist returns false for every building
	/// until icons are set up again.
	/// </summary>
	public static void ClearCache()
	{
		buildingsids.Clear();
	}

	/// <summary>
	/// Matches on the building data id, not the building reference; _building and its data must be
	/// non-null.
	/// </summary>
	public static bool ManualTaskIconAlreadyExist(Building _building)
	{
		return buildingsids.ContainsKey(_building.BuildingData.id);
	}

	public static ManualTaskIcon GetManualTaskIcon(Building _building)
	{
		if (ManualTaskIconAlreadyExist(_building))
		{
			return buildingsids[_building.BuildingData.id];
		}
		return null;
	}

	private void GameFSM_SceneExit()
	{
		buildingsids.Clear();
	}

	/// <summary>
	/// Order matters: building must be set before the registry lookup, CheckState and
	/// ListenersToggle, which all read it. If another icon already holds this id, that one stays
	/// registered, though this icon still listens and updates.
	/// </summary>
	public void Setup(Building _building)
	{
		building = _building;
		if (!buildingsids.ContainsKey(building.BuildingData.id))
		{
			buildingsids.Add(building.BuildingData.id, this);
		}
		CheckState();
		ListenersToggle(_toggle: true);
	}

	/// <summary>
	/// Task manager events are dropped only while the manager still exists, then the registry entry
	/// for this building id is removed.
	/// </summary>
	private void OnDestroy()
	{
		ListenersToggle(_toggle: false);
		if (building != null && buildingsids.ContainsKey(building.BuildingData.id))
		{
			buildingsids.Remove(building.BuildingData.id);
		}
	}

	/// <summary>
	/// With no building, or with disableOnBuildingSelect set while the building is selected, the
	/// icon is left exactly as it was.
	/// </summary>
	private void CheckState()
	{
		if (!HasBuilding)
		{
			return;
		}
		if (disableOnBuildingSelect && building.IsSelected())
		{
			return;
		}
		List<Task<TaskTypes>> manualCompletedTask = GetManualCompletedTask();
		if (manualCompletedTask != null && manualCompletedTask.Count > 0)
		{
			// All four buttons are hidden first. The first training, leveling or upgrade task
			// reveals its button and stops the scan, while a statue task reveals the sculptor
			// button and the scan goes on: [statue, upgrade] shows both, [upgrade, training] shows
			// only upgrade. Other types reveal no button, yet the icon still opens.
			button_Upgrade.interactable = false;
			button_Upgrade.gameObject.SetActive(false);
			button_Level.interactable = false;
			button_Level.gameObject.SetActive(false);
			button_Training.interactable = false;
			button_Training.gameObject.SetActive(false);
			m_button_Sculptor.gameObject.SetActive(false);
			foreach (Task<TaskTypes> task in manualCompletedTask)
			{
				if (task.type == TaskTypes.TRAINING)
				{
					button_Training.interactable = true;
					button_Training.gameObject.SetActive(true);
					break;
				}
				if (task.type == TaskTypes.LEVELING_UP)
				{
					button_Level.interactable = true;
					button_Level.gameObject.SetActive(true);
					break;
				}
				if (task.type == TaskTypes.UPGRADE)
				{
					button_Upgrade.interactable = true;
					button_Upgrade.gameObject.SetActive(true);
					break;
				}
				if (task.type == TaskTypes.BUILDING_STATUE)
				{
					m_button_Sculptor.interactable = true;
					m_button_Sculptor.gameObject.SetActive(true);
				}
			}
			Toggle(_show: true);
		}
		else
		{
			Toggle(_show: false);
		}
	}

	public void Toggle(bool _show)
	{
		if (_show)
		{
			Open();
		}
		else
		{
			Close();
		}
	}

	public override void Close()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		base.gameObject.SetActive(false);
	}

	public void Open()
	{
		if (building == null)
		{
			return;
		}
		Open(building.transform);
	}

	private void ListenersToggle(bool _toggle)
	{
		// Subscribing needs a bound building and a live task manager; unsubscribing detaches only
		// the three task manager events.
		if (_toggle)
		{
			TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskManualFinish;
			TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskCompleted;
			TaskManager<TaskTypes>.Instance.OnTaskCancel += HandleOnTaskCompleted;
			building.onSelectBuilding += OnSelectBuilding;
			button_Training.OnClickEvent += HandleOnClickTraining;
			button_Level.OnClickEvent += HandleOnClickLevel;
			button_Upgrade.OnClickEvent += HandleOnClickUpgrade;
			m_button_Sculptor.OnClickEvent += HandleOnClickSculptorTask;
		}
		else if (TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskManualFinish;
			TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskCompleted;
			TaskManager<TaskTypes>.Instance.OnTaskCancel -= HandleOnTaskCompleted;
		}
	}

	private void HandleOnTaskCompleted(Task<TaskTypes> _task)
	{
		// Events arrive for every task in the manager; only tasks whose source is this building,
		// by reference, trigger a re-check.
		if (_task.GetSource() == building)
		{
			CheckState();
		}
	}

	private void HandleOnTaskManualFinish(Task<TaskTypes> _task)
	{
		if (_task.GetSource() == building)
		{
			CheckState();
		}
	}

	private void OnSelectBuilding(Building _building, bool _isSelected)
	{
		// Spectators cannot complete tasks by selecting a building.
		if (GameFSM.Instance.isSpectator)
		{
			return;
		}
		// Selecting the building completes one waiting task of any type except a statue or a production.
		if (_isSelected && _building == building && GetManualCompletedTask().Count > 0)
		{
			CompleteTasks();
		}
	}

	private void HandleOnClickTraining(GameObject _source)
	{
		// Clicks before the shared GFFUIFloat.NextClick time are ignored; unscaled time keeps the
		// check working while game time is paused or scaled.
		if (!(Time.unscaledTime < GFFUIFloat.NextClick))
		{
			CompleteTasks(TaskTypes.TRAINING);
		}
	}

	private void HandleOnClickLevel(GameObject _source)
	{
		if (!(Time.unscaledTime < GFFUIFloat.NextClick))
		{
			CompleteTasks(TaskTypes.LEVELING_UP);
		}
	}

	private void HandleOnClickUpgrade(GameObject _source)
	{
		if (!(Time.unscaledTime < GFFUIFloat.NextClick))
		{
			CompleteTasks(TaskTypes.UPGRADE);
		}
	}

	private void HandleOnClickSculptorTask(GameObject _source)
	{
		if (Time.unscaledTime < GFFUIFloat.NextClick)
		{
			return;
		}
		// The city state machine returns to idle before the statue deployment window opens for
		// this building.
		CityManager.Instance.Fsm.ChangeState(CityManager.Instance.idleState, null);
		if (building != null)
		{
			CityHud.Instance.OpenDeployStatueWindow(building, null);
		}
	}

	public List<Task<TaskTypes>> GetManualCompletedTask()
	{
		// Keeps only tasks waiting for manual completion; an empty list means nothing to show or
		// complete.
		List<Task<TaskTypes>> activeTasksFromSource = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(building);
		activeTasksFromSource.RemoveAll((Task<TaskTypes> obj) => obj.status != Status.WAITING_MANUAL_COMPLETE);
		return activeTasksFromSource;
	}

	/// <summary>
	/// NONE means any type. At most one matching task is completed per call, and statue and
	/// production tasks are always skipped.
	/// </summary>
	private void CompleteTasks(TaskTypes _type = TaskTypes.NONE)
	{
		List<Task<TaskTypes>> manualCompletedTask = GetManualCompletedTask();
		foreach (Task<TaskTypes> task in manualCompletedTask)
		{
			if (_type != TaskTypes.NONE && task.type != _type)
			{
				continue;
			}
			// A full production waits to be collected, not completed (that would start it again empty).
			if (task.status != Status.WAITING_MANUAL_COMPLETE || task.type == TaskTypes.BUILDING_STATUE || task.type == TaskTypes.PRODUCTION)
			{
				continue;
			}
			task.ChangeStatus(Status.COMPLETED, true);
			break;
		}
	}

	static ManualTaskIcon()
	{
		// Creates the registry once, before any static member is used.
		buildingsids = new Dictionary<string, ManualTaskIcon>();
	}
}
