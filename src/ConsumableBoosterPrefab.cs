/*
 * Links a consumable item to the booster system. It copies a generic item definition into a
 * booster definition, and using it starts a timed booster through BoosterManager and records the
 * use. A training booster also updates every fighter in the city.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ConsumableBoosterPrefab : ConsumableItemPrefab
{
	public ConsumableBooster consumableDef;

	#region functions
	/// <summary>
	/// Throws InvalidCastException if the definition is not a ConsumableItemDefinition.
	/// </summary>
	public override void CopyInfo(GenericItemDefinition _info)
	{
		ConsumableItemDefinition itemDef = (ConsumableItemDefinition)_info;
		this.consumableDef = new ConsumableBooster (itemDef);
	}

	public override GenericItemDefinition GetItemDefinition()
	{
		return this.consumableDef;
	}

	/// <summary>
	/// Writes into consumableDef, so CopyInfo must run first or this throws NullReferenceException.
	/// </summary>
	public void AddConsumableBoosterCustomInfo(BoosterType boosterType, float duration)
	{
		this.consumableDef.boosterType = boosterType;
		this.consumableDef.duration = duration;
	}

	public override ConsumableItemDefinition GetConsumableItemDefinition()
	{
		return this.consumableDef;
	}

	public ConsumableBooster GetBoosterItemDefinition()
	{
		return this.consumableDef;
	}

	/// <summary>
	/// The fighter argument is ignored, because a booster applies to the whole game rather than to
	/// one fighter.
	/// </summary>
	public override void UseConsumable(CityFighter _fighter)
	{
		BoosterManager.Instance.ActivateBooster(this);
		EventTracker.Instance.UseBoosterObject(this);
		if(this.consumableDef.boosterType == BoosterType.TRAINING)
		{
			List<CityFighter> list = CityManager.Instance.GetAllFighters();
			foreach (CityFighter fighter in list)
			{
				fighter.RemoveTrainingLostDate();
				fighter.Data.isTrainingBoosterActive = true;
			}
		}
	}
	#endregion functions

	#region getters_and_setters

	#endregion
}
