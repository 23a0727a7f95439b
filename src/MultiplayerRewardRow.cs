/*
 * Shows one reward as an amount, optionally prefixed with "+", with either the hard coin icon or a
 * per-resource icon looked up from GFFResourcesManager.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerRewardRow : MonoBehaviour
{
	public void Initialize(ResourceTypes resourceType, int amount)
	{
		m_hardCoinsIcon.enabled = (resourceType == ResourceTypes.HARD_COIN);
		m_resourceIcon.enabled = (resourceType != ResourceTypes.HARD_COIN);
		m_amountLabel.text = (m_showPlusSymbol ? $"+{amount}" : amount.ToString());
		if (resourceType == ResourceTypes.HARD_COIN)
		{
			return;
		}
		// If no icon or sprite is found, the existing sprite stays.
		GFFResourcesIcons resourceIcon = GFFResourcesManager.Instance.GetResourceIcon(resourceType);
		if (resourceIcon != null && resourceIcon.sprite != null)
		{
			m_resourceIcon.overrideSprite = resourceIcon.sprite;
		}
	}
}
