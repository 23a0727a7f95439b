/*
 * Adds a gathered resource amount to the matching achievement counter. Resource types other than
 * wood, iron, stone and gold fall through the switch and credit nothing.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class AchievementResources : MonoBehaviour
{
	public static void AddResource(ResourceTypes resource, int quantity)
	{
		switch (resource)
		{
			// The quantity is passed on unchanged, so a zero or negative amount goes straight to
			// IncreaseValue.
			case ResourceTypes.WOOD:
				AchievementsManager.Instance.IncreaseValue("WOOD_ACHIEVEMENT",quantity);
				break;

			case ResourceTypes.IRON:
				AchievementsManager.Instance.IncreaseValue("IRON_ACHIEVEMENT", quantity);
				break;

			case ResourceTypes.STONE:
				AchievementsManager.Instance.IncreaseValue("STONE_ACHIEVEMENT", quantity);
				break;

			case ResourceTypes.GOLD:
				AchievementsManager.Instance.IncreaseValue("GOLD_ACHIEVEMENT", quantity);
				break;
		}
	}
}
