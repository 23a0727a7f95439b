/*
 * Is the abstract base for consumable item prefabs. Rarity comes from the subclass's definition,
 * and by default using an item does nothing and CanBeUsed returns null. The static
 * OnConsumableUsed event is shared by all subclasses, which raise it through TriggerUsedEvent.
 */
using UnityEngine;

public abstract partial class ConsumableItemPrefab : GenericItemPrefab
{
	public delegate void ConsumedUsedHandler(ConsumableType _type, CityFighter _fighter);
	/// <summary>
	/// Is static, so one subscription receives uses of every consumable type.
	/// </summary>
	public static event ConsumedUsedHandler OnConsumableUsed;

	#region functions
	protected ConsumableItemPrefab()
	{
	}

	public override Rarity GetRarity()
	{
		return this.GetConsumableItemDefinition ().rarity;
	}

	public abstract ConsumableItemDefinition GetConsumableItemDefinition();

	public virtual void UseConsumable(CityFighter _fighter = null)
	{
	}

	/// <summary>
	/// A null result means the item can be used, and a non-null string is an error key.
	/// </summary>
	public virtual string CanBeUsed(CityFighter _fighter = null)
	{
		return null;
	}

	protected virtual void TriggerUsedEvent(ConsumableType type, CityFighter _fighter)
	{
		if (OnConsumableUsed != null)
		{
			OnConsumableUsed(type, _fighter);
		}
	}
	#endregion functions

	#region getters_and_setters

	#endregion
}
