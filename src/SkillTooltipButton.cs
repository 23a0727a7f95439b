/*
 * Stores the skill and its zero-based level for the tooltip, and shows the icon and a one-based
 * level label when those fields are set.
 */
using System.Runtime.CompilerServices;

public partial class SkillTooltipButton : GFFTooltipButton
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(SkillScriptableObject _skill, int _skillLvl)
	{
		if (skillImg != null)
		{
			skillImg.sprite = _skill.spriteIcon;
		}
		if (levelTxt != null)
		{
			UnityEngine.UI.Text obj = levelTxt;
			int level = _skillLvl + 1;
			obj.text = level.ToString();
		}
		skill = _skill;
		skillLvl = _skillLvl;
	}
}
