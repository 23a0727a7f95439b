/*
 * Shows the forge stone tooltip through the base Show with no extra setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeStoneTooltip : GFFTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }
}
