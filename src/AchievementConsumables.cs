/// <summary>
/// Raises the health or training consumable achievement counter for a used consumable; other
/// consumable types add nothing.
/// </summary>
public class AchievementConsumables
{
	public static void AddConsumable(ConsumableType consumable)
	{
		switch (consumable)
		{
		case ConsumableType.HEALING:
			AchievementsManager.Instance.IncreaseValue("CONSUMABLES_HEALTH_ACHIEVEMENT");
			break;
		case ConsumableType.TRAINING:
			AchievementsManager.Instance.IncreaseValue("CONSUMABLES_TRAINING_ACHIEVEMENT");
			break;
		}
	}
}
