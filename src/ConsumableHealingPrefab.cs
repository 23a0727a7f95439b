/*
 * Heals one fighter with a consumable. CanBeUsed returns null when the item is allowed, or an
 * error key. UseConsumable adds the item's value to the fighter's normalized health, then tracks
 * the use, counts an achievement, refreshes the stats and raises the shared used event.
 */
using UnityEngine;

public partial class ConsumableHealingPrefab : ConsumableItemPrefab
{
	protected const string ERROR_MAX_HEALTH = "ERROR_MAX_HEALTH";
	protected const string ERROR_HEALING = "ERROR_HEALING";

	public ConsumableHealing consumableDef;

	#region functions

	/// <summary>
	/// Throws InvalidCastException for definitions that are not ConsumableItemDefinition.
	/// </summary>
	public override void CopyInfo(GenericItemDefinition _from)
	{
		this.consumableDef = new ConsumableHealing((ConsumableItemDefinition)_from);
	}

	public override GenericItemDefinition GetItemDefinition()
	{
		return this.consumableDef;
	}

	public override ConsumableItemDefinition GetConsumableItemDefinition()
	{
		return this.consumableDef;
	}

	public override void UseConsumable(CityFighter _fighter)
	{
		FighterData fighterData = _fighter.Data;

		float healing = GetHealingQuantity(_fighter);
		FighterManager.Instance.ModifyHealth(fighterData, healing);
		EventTracker.Instance.ItemActioned("FighterWindow", this.infoPrefabPath, this.consumableDef.type.ToString());
		AchievementConsumables.AddConsumable(ConsumableType.HEALING);
		_fighter.RefreshStats();
		// The used event is raised last, so listeners see the health and stats already updated.
		base.TriggerUsedEvent(this.consumableDef.type, _fighter);
	}

	/// <summary>
	/// The full-health check comes first, so a healed fighter reports ERROR_MAX_HEALTH even while a
	/// healing task is running.
	/// </summary>
	public override string CanBeUsed(CityFighter _fighter)
	{
		string returnString = null;
		if ( _fighter.Data.IsHealed() )
		{
			returnString = ERROR_MAX_HEALTH;
		}
		else
		{
			var taskManager = Reborn.TaskManaging.TaskManager<global::TaskTypes>.Instance;
			if (taskManager.GetFirstActiveTask(_fighter, TaskTypes.HEALING) != null)
			{
				returnString = ERROR_HEALING;
			}
		}
		return returnString;
	}

	/// <summary>
	/// Returns the target value rather than the amount healed. For example, a normalized health of
	/// 0.4 and a value of 0.25 give 0.65.
	/// </summary>
	public float GetHealingQuantity(CityFighter _fighter)
	{
		float healing = _fighter.Data.normalizedHealth + this.consumableDef.value;
		return healing;
	}

	#endregion functions

	#region getters_and_setters

	#endregion
}
