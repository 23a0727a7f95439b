/*
 * Lists basic-difficulty achievements by cloning the template row once per achievement in Open,
 * recording each clone in garbage so Close can destroy them all.
 */
using UnityEngine;

public partial class AchievementsDeveloperPanel : MonoBehaviour
{
	/// -----------------------------------
	public void Open()
	{
		gameObject.SetActive(true);

		achievements = AchievementsManager.Instance.GetListByCategory(AchievementMission.GLOBAL_DIFFICULTY.BASIC, new string[0]);
		// The template is switched on so the clones start active, then switched off again after
		// the loop.
		template.gameObject.SetActive(true);

		for (int i = 0; i < achievements.Count; i++)
		{
			AchievementsDeveloperTemplate item = GameObject.Instantiate(template);
			item.gameObject.transform.SetParent(template.transform.parent);
			item.gameObject.transform.localPosition = Vector3.zero;
			item.gameObject.transform.localScale = Vector3.one;
			item.Initialize(achievements[i]);

			garbage.Add(item.gameObject);
		}

		template.gameObject.SetActive(false);
	}

	/// -----------------------------------
	public void Close()
	{
		gameObject.SetActive(false);

		for (int i = 0; i < garbage.Count; i++)
		{
			GameObject.Destroy(garbage[i]);
		}

		// Emptying the list lets the next Open start from no tracked rows.
		garbage.Clear();
	}
}
