/*
 * Drives a fighter entity in the city scene: it holds the fighter's data and stats, reports
 * health, rank, level and current task, and plays equip and level-up animations. It also runs the
 * training-loss clock. Update checks once per second whether the loss date has passed and removes
 * training levels for the elapsed time. The task manager's added and completed events push that
 * date back or reset it. Initialize must run before Update or the handlers, since they all read
 * Data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Reborn.TaskManaging;

public partial class CityFighter : AbstractEntity
{
	private const string EQUIP_TRIGGER = "equip";
	private const string LEVEL_UP_TRIGGER = "levelUp";

	/// <summary>
	/// Threshold, in hours, at or below which IsTrainingLossNear reports true.
	/// </summary>
	private static float MIN_HOURS_TO_NEAR_TRAINING_LOST = 4f;

	public CityFighter ()
	{
		
	}

	public FighterData Data { get; private set; }
	public FighterStats GladiatorStats { get; private set; }

	private void OnEnable()
	{
		if (TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;
			TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
		}
	}

	private void OnDisable()
	{
		if (TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
			TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
		}
	}

	private void Update()
	{
		if ( GameFSM.Instance.InitBoostrapRunning )
		{
			return;
		}

		// checkTrainingLost is set only in Initialize, so heroes never lose training here, and an
		// active training booster pauses the clock.
		if ( checkTrainingLost && Data.HasTrainingLost() && !BoosterManager.Instance.CheckIfBoosterTypeIsActive(BoosterType.TRAINING) )
		{
			if ( checkTrainingCounter >= 1 )
			{
				// The counter accumulates deltaTime, so this block runs roughly once per second
				// rather than every frame.
				checkTrainingCounter = 0f;
				// avoid pause cheating
				DateTime serverTime = TimeManager.Instance.GetServerTime();
				if ( Data.GetTrainingLostDate() < serverTime )
				{
					// Past the loss date the remaining seconds are negative; the absolute value is
					// how far overdue the fighter is.
					float timeToDecrease = GetTrainingLostReaiminngSeconds();
					float timeToTrainingLostAbs = Mathf.Abs(timeToDecrease);
					// For an overdue span at or above this size, no levels are removed; the
					// booster is disabled and the next loss is set 24 hours after server time.
					if(timeToTrainingLostAbs >= 31536000f) {
						Data.DisableTrainingBoosterIfAny();
						Data.SetTrainingLostDate(serverTime.AddHours(24));
						return;
					}
					else {
						DecreaseTraining(timeToTrainingLostAbs);
						RefreshStats();
					}
				}
			}
			
			checkTrainingCounter += Time.deltaTime;
		}
	}

	private void HandleOnTaskAdded(Task<TaskTypes> _task)
	{
		if( (_task.GetTarget() == this) && (_task.type == TaskTypes.TRAINING) && Data.HasTrainingLost() )
		{
			float overlapTimeInSeconds = _task.GetLength();
			// A training task extends the pending loss date by the task's full length.
			DateTime additionDate = Data.GetTrainingLostDate().AddSeconds(overlapTimeInSeconds);

			FighterManager.Instance.SetTrainingLost(Data, additionDate);
		}
	}

	private void HandleOnTaskComplete(Task<TaskTypes> _task)
	{
		if( (_task.GetTarget() == this) && (_task.type == TaskTypes.TRAINING) )
		{
			// Reaching training 1, or a quick completion, restarts the loss timer from
			// FighterManager.
			if (Data.training == 1)
			{
				ResetTrainingLossTask();
			}
			else
			{
				if(_task.status == Status.QUICK_COMPLETED)
				{
					ResetTrainingLossTask();
				}				
			}

			RefreshStats();
		}
		else if((_task.GetTarget() == this) && (_task.type == TaskTypes.LEVELING_UP) )
		{
			RefreshStats();
		}		
	}

	private void DecreaseTraining(float _secondsOverflow)
	{
		// Recursive: each call removes one level and carries any leftover seconds into the next.
		// Example: training 3, overflow 100, loss time at level 2 is 60, so 40 remain; at level 1
		// with loss time 50, the next loss is set 10 seconds away.
		int nextTraining = Data.training - 1;

		if(nextTraining >= 0)
		{
			Data.training = nextTraining;
			float decreaseTime = FighterManager.Instance.trainingLossTimes.GetLossTime(Data.GetMetaLevel(), Data.training);

			if( nextTraining == 0 )
			{
				// Level 0 has nothing more to lose, so the date is cleared and the remaining
				// overflow is dropped.
				RemoveTrainingLostDate();
			}
			else
			{
				// si los segundos a quitar superan los restantes de este nivel, irse al nivel.training = nextTraining - 1
				if(_secondsOverflow > decreaseTime)
				{
					float newSecondsOverflow = _secondsOverflow - decreaseTime;
					DecreaseTraining(newSecondsOverflow);
				}
				else
				{
					float newLossTime = decreaseTime - _secondsOverflow;
					FighterManager.Instance.SetTrainingLost(Data, newLossTime);
				}
			}
		}
	}

	public void ResetTrainingLossTask()
	{
		FighterManager.Instance.ResetTrainingLost(Data);
	}

	public void RemoveTrainingLostDate()
	{
		Data.RemoveTrainingLostDate();
	}

	public bool IsTrainingLossNear()
	{
		float secondsToLoss = 0f;

		if(Data.HasTrainingLost())
		{
			secondsToLoss = GetTrainingLostReaiminngSeconds(TimeManager.Instance.GetServerTime() );
		}
		else
		{
			return false;
		}

		// An already passed date gives negative hours, which also counts as near.
		float hoursToLoss = secondsToLoss / 60f / 60f;
		return  ( hoursToLoss <= MIN_HOURS_TO_NEAR_TRAINING_LOST ) ;
	}

	public float GetTrainingLostReaiminngSeconds()
	{
		return GetTrainingLostReaiminngSeconds(TimeManager.Instance.GetServerTime() );
	}

	private float GetTrainingLostReaiminngSeconds(DateTime _serverTime)
	{
		return (float)( Data.GetTrainingLostDate() - _serverTime ).TotalSeconds;
	}

	public void Initialize(FighterData _data)
	{
		Data = _data;

		animator = GetComponent<Animator>();

		FighterStatsMonobehaviourWrapper statsMono = GetComponent<FighterStatsMonobehaviourWrapper>();
		if(statsMono != null)
		{
			GladiatorStats = statsMono.fighterStats;
		}

		id = Data.id;

		// A trained fighter without a loss date gets one started here.
		if( Data.training > 0 && !Data.HasTrainingLost() )
		{
			ResetTrainingLossTask();
		}

		if(_data.type != FighterTypes.HERO)
		{
			checkTrainingLost = true;
		}
		else
		{
			checkTrainingLost = false;
		}
	}

	public override int GetMaxActivesTasks()
	{
		// Gladiadores del coliseo se pueden entrenar o equipar de manera simultanea
		return int.MaxValue;
	}


	public override string GetId()
	{
		return Data.id;
	}

	public float GetHealthProgress()
	{
		if(float.IsNaN(Data.normalizedHealth))
		{
			// NaN health is replaced with 0.2 and written back into Data.
			Data.normalizedHealth = 0.2f;
		}

		return Data.normalizedHealth;
	}

	public void InstantHeal()
	{
		FighterManager.Instance.ModifyHealth( Data, 1f );
	}

	public bool IsHealed()
	{
		return Data.IsHealed();
	}

	public int GetMaxHealth()
	{
		return GladiatorStats.GetStat(StatType.HEALTH).GetTotalIntValue();
	}

	public int GetCurrentHealth()
	{
		if(float.IsNaN(Data.normalizedHealth))
		{
			Data.normalizedHealth = 0.2f;
		}

		// Rounds up, so with max 150 and 0.2 the result is 30, and any positive fraction gives at
		// least 1.
		return Mathf.CeilToInt(GetMaxHealth() * Data.normalizedHealth);
	}

	public string GetGladiatorName()
	{
		if(Data.type != FighterTypes.HERO)
		{
			return Data.name;
		}
		else
		{
			return RebornLocalization.Get(Data.name);
		}
	}

	public bool IsIdle()
	{
		return (GetCurrentAction() == TaskTypes.NONE);
	}

	public TaskTypes GetCurrentAction()
	{
		Task<TaskTypes> currentTask = GetCurrentTask();

		if(currentTask != null)
		{
			return currentTask.type;
		}
		else
		{
			return TaskTypes.NONE;
		}
	}

	public Task<TaskTypes> GetCurrentTask()
	{
		List<Task<TaskTypes>> tasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(this);

		// Returns the first active task only; the entity allows unlimited simultaneous tasks.
		foreach(Task<TaskTypes> t in tasks)
		{
			return t;
		}

		return null;
	}

	public int GetRank(bool _human=false)
	{
		return Data.GetCurrentRank(_human);
	}

	public int GetLevel(bool _human=false)
	{
		return Data.GetRelativeLevel(_human);
	}

	public void EquipAnimation()
	{
		animator.SetTrigger(EQUIP_TRIGGER);
	}

	public void LevelUpAnimation()
	{
		if(animator != null)
		{
			animator.SetTrigger(LEVEL_UP_TRIGGER);
		}
	}

	public void RefreshStats()
	{
		if(GladiatorStats != null)
		{
			Dictionary <StatType, float> globalBonus = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(GladiatorStats);
			// Rebuilds stats from meta level plus global bonuses, then stores the recomputed power
			// back into Data.
			FighterManager.Instance.InitializeFighterStats(GladiatorStats, Data, Data.GetMetaLevel(), globalBonus);

			Data.power = GladiatorStats.GetPower();
		}
	}
}
