using System.Runtime.CompilerServices;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public partial class ToolTipAnchor : MonoBehaviour
{
    /// <summary>
    /// Function to show tooltip. Asks the ToolTipManager to show this anchor's tooltip, pointing at this object's RectTransform.
    /// Returns the shown tooltip, or null when there is no ToolTipManager.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Tooltip ShowToolTip()
    {
        // No ToolTipManager no tooltip
        if (ToolTipManager.Instance == null)
        {
            // Callers must handle null here, as no tooltip is created without a manager.
            return null;
        }
        RectTransform a_target = GetComponent<RectTransform>();
        // The anchor's own RectTransform is the target, so the tooltip points at this element.
        return ToolTipManager.Instance.ShowToolTip(tooltip, a_target, offset, tooltipAnchor);
    }
}
