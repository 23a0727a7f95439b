/*
 * After the base show, replaces the bonus label with the localized keySpecial text, then applies
 * ArabicFix; a null or empty key leaves it unchanged.
 */
using UnityEngine;
using DG.Tweening;


public partial class ItemTooltip : GFFTooltip
{
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
	{
		Tooltip _tooltip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);

		if (!string.IsNullOrEmpty(keySpecial))
		{
			bonusLbl.text = RebornLocalization.Get(keySpecial);
			bonusLbl.ArabicFix();
		}

		return _tooltip;
	}
}
