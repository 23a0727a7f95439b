/*
 * Sets the title, coloured like the resource's icon, and the description of the special resource
 * tooltip from the target's SpecialResourceTooltipButton, then lets the base class show it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SpecialResouerceTooltip : GFFTooltip
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
	{
		SpecialResourceTooltipButton specialResourceTooltipButton = _target.gameObject.GetComponent<SpecialResourceTooltipButton>();
		// The labels already hold the new text when base.Show runs; a target without the button
		// shows whatever text was left from the previous display.
		if (specialResourceTooltipButton != null)
		{
			ResourceTypes resourceType = specialResourceTooltipButton.resourceType;
			GFFResourcesIcons resourceIcon = GFFResourcesManager.Instance.GetResourceIcon(resourceType);
			resouerceTitle.color = resourceIcon.color;
			resouerceTitle.text = RebornLocalization.Get($"_{resourceType}");
			RebornLocalizationExt.ArabicFix(resouerceTitle);
			descriptionLabel.text = RebornLocalization.Get(specialResourceTooltipButton.descriptionKey);
			RebornLocalizationExt.ArabicFix(descriptionLabel);
		}
		return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
	}
}
