/*
 * Fills a skill card with its icon, an optional name, a level-specific description and a one-based
 * level badge.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SkillInfo : MonoBehaviour
{
	public SkillScriptableObject Skill
	{
		get;
		private set;
	}

	public void Initialize(SkillScriptableObject _skill, int _skillLevel)
	{
		Skill = _skill;
		skillImage.sprite = _skill.spriteIcon;
		// The name field is optional on this card.
		if (skillName != null)
		{
			skillName.text = RebornLocalization.Get(_skill.nameKey);
			RebornLocalizationExt.ArabicFix(skillName);
		}
		skillDesc.text = _skill.GetLocalizedDescriptionWithValues(_skillLevel);
		RebornLocalizationExt.ArabicFix(skillDesc);
		levelBadge.gameObject.SetActive(true);
		// Level 0 shows as "1".
		skilllevelText.text = (_skillLevel + 1).ToString();
	}
}
