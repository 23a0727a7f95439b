/*
 * Fills the skill tooltip with the localized name and the level-specific description from the
 * target's SkillTooltipButton, then appends a note saying whether the skill is active or passive.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SkillTooltip : GFFTooltip
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
	{
		Tooltip result = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
		SkillTooltipButton skillTooltipButton = _target.GetComponent<SkillTooltipButton>();
		// If the button has no skill, Show returns null after base.Show has already run; a target
		// without the button keeps its existing text.
		if (skillTooltipButton != null && skillTooltipButton.skill == null)
		{
			return null;
		}
		if (skillTooltipButton != null)
		{
			title.text = RebornLocalization.Get(skillTooltipButton.skill.nameKey);
			RebornLocalizationExt.ArabicFix(title);
			descr.text = RebornLocalization.Get(skillTooltipButton.skill.GetLocalizedDescriptionWithValues(skillTooltipButton.skillLvl));
			string text;
			if (skillTooltipButton.skill.IsActive())
			{
				text = RebornLocalization.Get("ACTIVE_SKILL_TOOLTIP");
			}
			else
			{
				text = RebornLocalization.Get("PASSIVE_SKILL_TOOLTIP");
			}
			string str = text;
			descr.text += str;
			RebornLocalizationExt.ArabicFix(descr);
		}
		return result;
	}

	private IEnumerator DelayedShow()
	{
		// Applies the Arabic fix to the description again once the current frame has finished
		// rendering.
		yield return new WaitForEndOfFrame();
		RebornLocalizationExt.ArabicFix(descr);
	}
}
