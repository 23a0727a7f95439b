/*
 * After the base tooltip is shown, fills its title and description with localized text. The keys
 * come from the building on the target's BuildingTooltipButton.
 */
using UnityEngine;

public partial class UnlockTooltip : GFFTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition,
        System.Action _doAnimation)
    {
        var result = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
        var button = _target.GetComponent<BuildingTooltipButton>();
        var building = button.building;
        // The title field is optional. The description field is written without a check.
        if (infoTitle != null)
        {
            infoTitle.text = RebornLocalization.Get(building.nameKey);
            infoTitle.ArabicFix();
        }
        infoDesc.text = RebornLocalization.Get(building.descriptionKey);
        infoDesc.ArabicFix();
        return result;
    }
}
