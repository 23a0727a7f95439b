/*
 * Before the normal description show, copies the token sprite from the target's
 * HeroesTokensTooltipButton into the shield image.
 */
using UnityEngine;
using DG.Tweening;


public partial class HeroesTokensTooltip : GeneralDescriptionTooltip
{
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
	{
		shield.sprite = _target.GetComponent<HeroesTokensTooltipButton>().tokenSprite;

		return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
	}
}
