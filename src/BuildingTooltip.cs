/*
 * Fills a building tooltip's description after the base tooltip is shown, using the building held
 * by the target's button component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
 
public partial class BuildingTooltip : GFFTooltip
{

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        Tooltip tooltip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);

        // The target must carry a BuildingTooltipButton, because the next line dereferences it.
        BuildingTooltipButton tooltipButton = _target.GetComponent<BuildingTooltipButton>();
        infoDesc.text = RebornLocalization.Get(tooltipButton.building.descriptionKey);
        infoDesc.ArabicFix();
        return tooltip;
    }

    public BuildingTooltip()
    {
    }
}
