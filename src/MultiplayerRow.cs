/*
 * Fills one leaderboard row with a player's name, rank, score and rewards, then either plays a
 * staggered pop-in of the rewards or shows them at once. Initialize runs Setup on first use, which
 * caches the background image and its starting colour for later striping. Clicking a row closes
 * the option panels of its active siblings and opens its own, except on the local player's row.
 */
#pragma warning disable CC0116, CC0022, CC0039, CS0109

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerRow : MonoBehaviour
{
	public void Initialize(string playerId, string playerName, int ranking, int score, ResourceTypes[] rewardTypes, int[] rewardAmounts, bool isPlayer, bool anyPrizes, bool animRewards = false)
	{
		if (!m_isSetup)
		{
			Setup();
		}
		m_animRewards = animRewards;
		m_playerId = playerId;
		m_playerName.text = playerName;
		m_ranking.text = ranking.ToString();
		m_score.text = score.ToString();
		m_prizeDivider.enabled = anyPrizes;
		m_isPlayer = isPlayer;
		// Rewards are shown only when both arrays are present; if their lengths differ, only the
		// shorter length is used, so 3 types and 2 amounts show 2 rewards.
		int rewardCount = ((rewardTypes != null && rewardAmounts != null) ? rewardTypes.Length : 0);
		if (rewardCount > 0 && rewardTypes.Length != rewardAmounts.Length)
		{
			rewardCount = Mathf.RoundToInt(Mathf.Min(rewardTypes.Length, rewardAmounts.Length));
		}
		// Reward slots beyond rewardCount are hidden, so a row reused with fewer rewards hides the
		// leftover slots.
		for (int i = 0; i < m_rewards.Length; i++)
		{
			m_rewards[i].gameObject.SetActive(i < rewardCount);
			if (i < rewardCount)
			{
				m_rewards[i].Initialize(rewardTypes[i], rewardAmounts[i]);
			}
		}
		if (isPlayer)
		{
			m_bkgImage.color = m_playerColor;
		}
		else
		{
			// Other players' rows alternate colour by ranking: rank 4 gets the stripe and rank 5
			// keeps the colour cached in Setup.
			m_bkgImage.color = ((ranking % 2 <= 0) ? m_zerbaStripe : m_originalCol);
		}
		if (anyPrizes && animRewards)
		{
			m_animCoroutine = StartCoroutine(AnimRewards());
		}
		else
		{
			ResetAnim();
		}
	}

	public void OnRowClick()
	{
		if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
		{
			return;
		}
		// A second click on an open row only closes it and does not touch the siblings.
		if (m_rowOptions.activeSelf)
		{
			CloseRowOptions();
			return;
		}
		Transform parent = base.transform.parent;
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				MultiplayerRow component = child.GetComponent<MultiplayerRow>();
				if (component != null && component != this)
				{
					component.CloseRowOptions();
				}
			}
		}
		// Siblings are closed before this check, so clicking the player's own row still closes any
		// open panel.
		if (m_isPlayer)
		{
			return;
		}
		OpenRowOptions();
	}

	public void OnVisitCityButton()
	{
		if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
		{
			return;
		}
		VisitCityManager.instance.VisitCity(m_playerId, "MPDetail");
	}

	public void CloseRowOptions()
	{
		m_rowOptions.SetActive(false);
	}

	public void OpenRowOptions()
	{
		m_rowOptions.SetActive(true);
	}

	private void Setup()
	{
		m_isSetup = true;
		m_bkgImage = GetComponent<Image>();
		m_originalCol = m_bkgImage.color;
	}

	private void ResetAnim()
	{
		// The rewards group is first reset to fully visible at full size, so a stopped pop-in
		// never leaves it faded or shrunk.
		m_rewardsGroup.alpha = 1f;
		m_rewardsGroup.transform.localScale = Vector3.one;
		if (m_animCoroutine != null)
		{
			StopCoroutine(m_animCoroutine);
		}
	}

	private IEnumerator AnimRewards()
	{
		Transform rewardsTransform = m_rewardsGroup.transform;
		int siblingIndex = base.transform.GetSiblingIndex();
		// Rows further down start later, with a shorter step after index 6: index 4 waits 0.7 s
		// and index 10 waits 0.5 s.
		float delayStep = ((siblingIndex > 6) ? 0.05f : 0.175f);
		float delay = siblingIndex * delayStep;
		float duration = 0.5f;
		float fadeShare = 0.5f;
		float time = 0f;
		float startScale = 0.25f;
		m_rewardsGroup.alpha = 0f;
		rewardsTransform.localScale = new Vector3(startScale, startScale, startScale);
		yield return new WaitForSeconds(delay);
		while (time < duration)
		{
			// Unscaled time keeps the animation running even when the time scale is zero.
			time += Time.unscaledDeltaTime;
			// Scale goes from 0.25 up to 1 along a bounce-out curve over the 0.5 s.
			float scale = CurveUtils.ApplyCurve(CurveUtils.CurveType.kBounceOut, Mathf.Clamp01(time / duration)) * (1f - startScale) + startScale;
			// The fade uses half the duration, so alpha reaches 1 after 0.25 s while scaling
			// continues.
			float alpha = Mathf.Clamp01(time / (duration * fadeShare));
			rewardsTransform.localScale = new Vector3(scale, scale, scale);
			m_rewardsGroup.alpha = alpha;
			yield return null;
		}
		m_rewardsGroup.alpha = 1f;
		rewardsTransform.localScale = Vector3.one;
	}
}
