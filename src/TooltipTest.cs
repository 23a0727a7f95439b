using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a ToolTipAnchor on the same object; otherwise ShowTip throws a null reference.
/// </summary>
public class TooltipTest : MonoBehaviour
{
    /// <summary>
    /// Function to show tooltip. Shows the tooltip of the ToolTipAnchor on this object,
    /// so it can be called either by a script or by a button click.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShowTip()
    {
        ToolTipAnchor _toolTipAnchor = GetComponent<ToolTipAnchor>();
        _toolTipAnchor.ShowToolTip();
    }
}
