/*
 * Shows one achievement's description and stars, and lets a developer click a star to write a new
 * stored value for the achievement, then redraws the stars.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class AchievementsDeveloperTemplate : MonoBehaviour
{
	/// -----------------------------------
	public void Initialize(AchievementMission achievement)
	{
		m_achievement = achievement;
		achievementDesc.text = achievement.GetCustomLocalizatedDescription;
		SetStars();
	}

	/// -----------------------------------
	public void SetStars()
	{
		for (int i = 0; i < starsOn.Count(); i++)
		{
			if (m_achievement.IsCompleted(i))
				starsOn[i].gameObject.SetActive(true);
			else
				starsOn[i].gameObject.SetActive(false);
		}
	}

	/// -----------------------------------
	public void OnClikStar(int index)
	{
		float val = m_achievement.GetTargetQuantity(index);

		// Clicking an incomplete star sets that star's target; clicking a completed star drops to
		// the previous star's target, or to 0 when it is star 0.
		if (m_achievement.IsCompleted(index))
		{
			if (index == 0)
				val = 0f;
			else
				val = m_achievement.GetTargetQuantity(index - 1);
		}

		AchievementsManager.Instance.SetValue(m_achievement.name, val);
		SetStars();
	}
}
