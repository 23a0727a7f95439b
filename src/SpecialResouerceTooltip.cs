using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SpecialResouerceTooltip : GFFTooltip
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
	{
		// The labels are filled before base.Show runs; a target without the button keeps the
		// previous text.
		SpecialResourceTooltipButton specialResourceTooltipButton = _target.gameObject.GetComponent<SpecialResourceTooltipButton>();
		if (specialResourceTooltipButton != null)
		{
			ResourceTypes resourceType = specialResourceTooltipButton.resourceType;
			GFFResourcesIcons resourceIcon = GFFResourcesManager.Instance.GetResourceIcon(resourceType);
			resouerceTitle.color = resourceIcon.color;
			// Same key format as the resource names, for example "_Gold".
			string text = $"_{resourceType}";
			text = RebornLocalization.Get(text);
			resouerceTitle.text = text;
			RebornLocalizationExt.ArabicFix(resouerceTitle);
			string text2 = RebornLocalization.Get(specialResourceTooltipButton.descriptionKey);
			descriptionLabel.text = text2;
			RebornLocalizationExt.ArabicFix(descriptionLabel);
		}
		return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
	}
}
