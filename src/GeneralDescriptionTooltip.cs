/*
 * Fills a tooltip from the title and description localization keys on the target's
 * GeneralTitleAndDescriptionTooltipButton, then shows it through the base tooltip.
 */
using UnityEngine;

public partial class GeneralDescriptionTooltip : GFFTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        GeneralTitleAndDescriptionTooltipButton resourceData = _target.GetComponent<GeneralTitleAndDescriptionTooltipButton>();

        // Each label is shown only when its key is non-empty, so a tooltip can show a title alone,
        // a description alone, or neither.
        if (!string.IsNullOrEmpty(resourceData.titleKey))
        {
            resouerceTitle.gameObject.SetActive(true);

            resouerceTitle.text = RebornLocalization.Get(resourceData.titleKey);
            resouerceTitle.ArabicFix();    
        }
        else
        {
            resouerceTitle.gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(resourceData.descriptionKey))
        {
            descriptionLabel.gameObject.SetActive(true);
            descriptionLabel.text = RebornLocalization.Get(resourceData.descriptionKey);
            descriptionLabel.ArabicFix();
        }
        else
        {
            descriptionLabel.gameObject.SetActive(false);           
        }

        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }
}
