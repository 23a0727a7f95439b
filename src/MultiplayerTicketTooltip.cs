/*
 * Before the base show, fills the title and description when the target has a
 * SpecialResourceTooltipButton. The title is the localized "_" plus the resource type name.
 */
using UnityEngine;


public partial class MultiplayerTicketTooltip : GFFTooltip
{
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
	{
		var _resourceTooltip = _target.gameObject.GetComponent<SpecialResourceTooltipButton>();
		if(_resourceTooltip != null)
		{
			var _type = _resourceTooltip.resourceType;
			var _localKey = string.Format("_{0}", _type);

			var _localizedText = RebornLocalization.Get(_localKey);

			resouerceTitle.text = _localizedText;
			resouerceTitle.ArabicFix();

			// The localized title is passed as an extra argument when localizing the description
			// key.
			var _descriptionText = RebornLocalization.Get(_resourceTooltip.descriptionKey, _localizedText);

			descriptionLabel.text = _descriptionText;
			descriptionLabel.ArabicFix();
		}
		return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
	}
}
