/*
 * Shows one unlock entry for a fighter as an image plus either a "new" marker, when the fighter
 * lacks that unlock, or a level badge.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PromoteUnlockInfo : MonoBehaviour
{
	public FighterManager.UnlockInfo.UnlockEntry UnlockEntry
	{
		get;
		private set;
	}

	public void Initialize(FighterData _fighterData, FighterManager.UnlockInfo.UnlockEntry _unlockEntry)
	{
		// The out flag from the sprite lookup is not used here.
		this.UnlockEntry = _unlockEntry;
		bool flag;

		// load unlock preview / image
		unlockImage.sprite = UIFighterUnlockItemComponent.GetActiveSkillSprite(_unlockEntry.unlockType, _fighterData, out flag);

		// load level badge
		if (!_fighterData.HasUnlock(_unlockEntry.unlockType))
		{
			SetAsNew(_unlockEntry.value);
		}
		else
		{
			SetLevel(_unlockEntry.value);
		}
	}

	private void SetAsNew(int _level)
	{
		newText.SetActive(true);
		levelBadge.SetActive(false);
	}

	private void SetLevel(int _level)
	{
		newText.SetActive(false);
		if (UnlockEntry.unlockType == UnlockTypes.Aura || UnlockEntry.unlockType == UnlockTypes.Helmet || UnlockEntry.unlockType == UnlockTypes.Weapon)
		{
			levelBadge.SetActive(false);
		}
		else
		{
			levelBadge.SetActive(true);
			// Entry values are zero-based, so 2 shows "3"; Aura, Helmet and Weapon unlocks show no
			// badge.
			levelText.text = (_level + 1).ToString();
		}
	}
}
