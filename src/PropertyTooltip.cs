/*
 * After the base class shows the tooltip, fills its description with the localized text for the
 * tooltipKey of the BuildingPropertyRow on or above the target.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class PropertyTooltip : GFFTooltip
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
	{
		Tooltip result = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
		infoDesc.text = RebornLocalization.Get(_target.GetComponentInParent<BuildingPropertyRow>().tooltipKey);
		RebornLocalizationExt.ArabicFix(infoDesc);
		return result;
	}
}
