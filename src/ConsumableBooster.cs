/*
 * Consumable definition for boosters that formats its value and duration into a localized
 * description according to its booster type.
 */
using System;
using UnityEngine;

[Serializable]
public class ConsumableBooster : ConsumableItemDefinition
{
	public float duration;

	public BoosterType boosterType;

    public ConsumableBooster()
    {
        
    }
    public ConsumableBooster(ConsumableItemDefinition _consumableDef)
        : base(_consumableDef)
	{
    }

    public override string GetFormattedValue()
	{
		string result = null;
		// Example: HEALING with value 0.25 gives "25%", XP with value 1.5 gives "50%", TRAINING
		// gives an empty string, and any other type returns null.
		switch (boosterType)
		{
		case BoosterType.HEALING:
			result = string.Format("{0}%", Mathf.RoundToInt(value * 100f));
			break;
		case BoosterType.TRAINING:
			result = string.Empty;
			break;
		case BoosterType.XP:
			result = string.Format("{0}%", (value - 1f) * 100f);
			break;
		}
		return result;
	}

	public override string GetLocalizedDescription()
	{
		string result = null;
		string formmatedDuration = GetFormmatedDuration();
		// TRAINING text gets only the duration; other types get the value first and the duration
		// second, so the localized string must use that order.
		if (boosterType != BoosterType.TRAINING)
		{
			string formattedValue = GetFormattedValue();
			result = RebornLocalization.Get(itemDescriptionKey, new string[] { formattedValue, formmatedDuration });
		}
		else
		{
			result = RebornLocalization.Get(itemDescriptionKey, new string[] { formmatedDuration });
		}
		return result;
	}

	public string GetFormmatedDuration()
	{
		// Duration is written unformatted, so 30 becomes "30" and 1.5 becomes "1.5".
		string result = $"{duration}";
		return result;
	}
}
