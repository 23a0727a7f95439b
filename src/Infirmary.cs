/*
 * Infirmary heals city fighters. CanDoAction checks free capacity and the fighter's current task.
 * DoAction prices the heal and either starts it directly or opens the hard-coin purchase window.
 * StartAction spends the cost and creates a HEALING task owned by this building. Healing time
 * comes from per-meta-level requirement tables, scaled by the level's time factor and by bonus
 * reductions. When a sculptor statue bonus is added or cleared, RefreshActions recomputes every
 * running heal while keeping its progress. Level-indexed arrays use GetLevel() minus one, so level
 * 1 reads index 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class Infirmary : ActionBuilding
{
	public override int GetMaxGladiatorsHealing()
	{
		return GetMaxGladiatorsHealing( GetLevel() - 1 );
	}
	
	public override int GetMaxGladiatorsHealing( int _level )
	{
		// An index outside the table, such as -1 when GetLevel() returns 0, yields zero capacity,
		// so CanDoAction then refuses any heal.
		if ( _level >= maxGladiatorsHealing.Length || _level < 0 )
		{
			return 0;
		}
		
		return maxGladiatorsHealing[_level];
	}

	public float GetTimeFactor()
	{
		return GetTimeFactor(GetLevel() - 1);
	}


	public float GetTimeFactor( int _level )
	{
		// An out-of-range index returns 0 instead of throwing.
		if ( _level >= timeFactor.Length || _level < 0 )
		{
			return 0.0f;
		}

		return timeFactor[_level];
	}

	public override ActionError CanDoAction( CityFighter _gladiator, string _context, bool _showErrors = true )
	{

		ActionError error = new ActionError();
		
		// Only HEALING tasks already running here are counted; with a capacity of 2 and 2 active
		// heals, canHeal is false.
		bool canHeal = GetActiveActionsInThisBuilding(TaskTypes.HEALING) < GetMaxGladiatorsHealing();
		// A fighter that is already healing passes this check, and any other running task makes it
		// busy.
		bool canBeHealed = _gladiator.GetCurrentAction() == TaskTypes.NONE || _gladiator.GetCurrentAction() == TaskTypes.HEALING;
		
		error.canDoAction = canHeal && canBeHealed;
		
		// The busy message wins when both checks fail; when both pass, no message is assigned
		// here, yet ShowError is still called if _showErrors is true.
		if ( !canBeHealed )
		{
			error.errorMsg = RebornLocalization.Get("GLADIATOR_BUSY");
		}
		else if (!canHeal)
		{
			error.errorMsg = RebornLocalization.Get("_UPGRADE_INFIRMARY_TO_HEAL_MORE_GLADIATORS");
		}

		if (_showErrors) ErrorMessageManager.Instance.ShowError(error.errorMsg);
		return error;
	}

	public override void DoAction( CityFighter _gladiator, string _context, Slider _taskBar = null )
	{
		// Fighters that are already healed are skipped silently, with no error shown.
		if( _gladiator.IsHealed() )
		{
			return;
		}

		if( !_gladiator.IsIdle() )
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GLADIATOR_BUSY"));
		}
		else if( CanDoAction( _gladiator, _context ).canDoAction )
		{
			// Time and cost are captured here, so the purchase callback starts the heal with these
			// same values.
			float time = GetHealingTime( _gladiator );
			var cost = GetHealingCost(_gladiator);
			var result = GFFResourcesManager.Instance.GetResourcesDiff(cost);

			var buyWithHardCoins = 0;
			// A negative entry in the difference means some resource is short, and the player is
			// offered to cover it with hard coins.
			if (!ResourcesCollection<ResourceTypes>.AllPositives(result))
			{
				string notEnoughMoneyMsg = RebornLocalization.GetAndReplace("NO_MONEY_TO_HEAL_MSG", "[VALUE]", _gladiator.GetGladiatorName());
				// StartAction runs only if the window reports payment; closing it without paying
				// starts nothing.
				GFFBuyHardWindow.Instance.Open (notEnoughMoneyMsg, (_paid )=>
					{
						if (_paid)
						{
							StartAction (_gladiator, time, cost, _taskBar, true, GFFBuyHardWindow.Instance.hardButton.TotalHardCost, _context);
						}
					}, null, new ResourcesCollection<ResourceTypes>[] { result });

				// This is read right after the window opens, so it records the hard-coin price for
				// the OPEN event, not a confirmed payment.
				buyWithHardCoins = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
			}
			else 
			{
				StartAction(_gladiator, time, cost, _taskBar, false, 0, _context);
			}


			// The OPEN event is logged on both paths, before any purchase callback has run.
			EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorHeal", EventTracker.ProcessStatus.OPEN, time, this, buyWithHardCoins, null, new GFFResourcesCollection[] { cost });
		}
	}

	protected override void HandleOnTaskComplete( Task<TaskTypes> _task )
	{
		// Base handling runs first, and particles are emitted only for healing tasks.
		base.HandleOnTaskComplete( _task );

		if( _task.type == TaskTypes.HEALING )
		{
			ParticleSystemManager.Instance.Emit(healParticles.gameObject, transform.position);
		}
	}
	
	public override void StartAction( CityFighter _gladiator, float _time, GFFResourcesCollection _cost, Slider _taskBar, bool _paidWithHardCoins, int _hardCoins, string _context, bool consumable = false)
	{
		int hardCoins = default(int);

		// The cost is deducted and logged as a removal before the task is created.
		GFFResourcesManager.Instance.TrySubstract( _cost, transform );
		EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.Gladiator, "Heal");
		currentGladiator = _gladiator;
		// The task targets the fighter and uses this building as its source, which is how
		// RefreshActions finds it.
		Task<TaskTypes> task = TaskManager<TaskTypes>.Instance.CreateTask( _gladiator, _time, TaskTypes.HEALING, true, taskProperty as HealingTaskProperty, false, this );
		// The task bar is optional; without one the task runs with no progress display.
		if (_taskBar != null) _taskBar.GetComponent<GFFProgressBar>().InitBar(this, task);
		EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorHeal", EventTracker.ProcessStatus.START, _time, this, _hardCoins, null, new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.GOLD, _cost.quantity) });

		// When the heal was paid with hard coins, the logged amount is read again from the
		// purchase window rather than taken from _hardCoins.
		if (_paidWithHardCoins)
		{
			hardCoins = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
			EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hardCoins, EventTracker.ResourcesEventsTypes.Gladiator, "Heal");
		}
	}

	public float GetHealingTime(CityFighter _fighter)
	{
		return GetHealingTime(_fighter.Data);
		
	}


	/// <summary>
	/// Lets callers compute a time before the building has BuildingData, adopting the supplied data
	/// only when none is set.
	/// </summary>
	public float GetHealingTime(FighterData figterData, BuildingData buildingData)
	{
		if (this.BuildingData == null)
		{
			this.BuildingData = buildingData;
		}
			
		return GetHealingTime(figterData);
	}

	public float GetHealingTime(FighterData figterData)
	{
		// Meta level selects the requirement row, while building level minus one selects the time
		// factor.
		int metaIndex = figterData.GetMetaLevel();
		int level = GetLevel() - 1;
		float factor;

		float normalizedHealth = figterData.normalizedHealth;
		// A NaN health is treated as 0.2; GetHealingCost applies the same default.
		if (Single.IsNaN(normalizedHealth))
			normalizedHealth = 0.2f;

		// Heroes read from a separate requirement table.
		if (figterData.type == FighterTypes.HERO)
		{
			factor = ((HealingTaskProperty)taskProperty).heroRequirements[metaIndex].GetTaskTime(normalizedHealth, timeFactor[level]);
		}
		else
		{
			factor = ((HealingTaskProperty)taskProperty).requirements[metaIndex].GetTaskTime(normalizedHealth, timeFactor[level]);
		}

		float bonus = GetTimeBonusReduction (BonusTypes.HEALING_TRAINING_TIME);
		// For example, a base time of 100 with a bonus multiplier of 0.8 gives 80.
		return factor * bonus;
	}


	/// <summary>
	/// Cost depends only on fighter type, meta level and health, not on building level.
	/// </summary>
	public GFFResourcesCollection GetHealingCost(CityFighter _gladiator)
	{
		float normalizedHealth = _gladiator.Data.normalizedHealth;
		if (Single.IsNaN(normalizedHealth))
			normalizedHealth = 0.2f;

		if (_gladiator.Data.type == FighterTypes.HERO)
		{
			int metaIndex = _gladiator.Data.GetMetaLevel();
			return ((HealingTaskProperty)taskProperty).heroRequirements[metaIndex].GetTaskCost(normalizedHealth);
		}
		else
		{
			int metaIndex = _gladiator.Data.GetMetaLevel();
			return ((HealingTaskProperty)taskProperty).requirements[metaIndex].GetTaskCost(normalizedHealth);
		}
	}

	public override void ClearBonus(SculptorStatue _statue)
	{
		base.ClearBonus(_statue);
		
		// Clearing a bonus always refreshes, while registering one refreshes only on success.
		RefreshActions();
	}
	
	public override bool RegisterBonus(SculptorStatue _sculptorStatue)
	{
		bool result = base.RegisterBonus(_sculptorStatue);
		
		if (result)
		{
			RefreshActions();
		}
		
		return result;
	}

	public override void RefreshActions ()
	{
		base.RefreshActions();

		// Progress is read as a fraction before the length changes and restored afterwards, so a
		// heal that is 50% done stays 50% done under the new time.
		List<Task<TaskTypes>> tasksList = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource( this, TaskTypes.HEALING );
		
		for( int i = 0; i < tasksList.Count; ++ i )
		{
			Task<TaskTypes> task = tasksList[i];
			
			float progress = task.GetProgress();
			
			// Tasks with no target keep their current length.
			if( task.GetTarget() != null )
			{
				float newTime = GetHealingTime( task.GetTarget() as CityFighter );
				task.ChangeLength( newTime );
				task.SetProgress(progress);
			}
		}
	}
	
	protected override float GetTimeBonusReduction(BonusTypes _bonusType)
	{
		float bonusesReductions = 1.0f;
		float premiumReduction = 1.0f;
		GeneralBonusData premiumBonus = null;
		// bonusesReductions is overwritten through the out parameter, and the VIP lookup always
		// uses HEALING_TRAINING_TIME whatever _bonusType is.
		GetBonus(_bonusType, true, false, out bonusesReductions);
		premiumBonus = GameFSM.gameData.GetGeneralBonus(GeneralBonusReason.VIPPLAYER,BonusTypes.HEALING_TRAINING_TIME);
		if (premiumBonus != null)
		{
			premiumReduction = premiumBonus.bonusValue;
		}

		// Reductions multiply: a statue value of 0.9 and a VIP value of 0.8 give 0.72.
		return bonusesReductions * premiumReduction;
	}
}
