/*
 * A tooltip, one of nine anchor positions, and a Vector2 offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ToolTipAnchor
{
    public Vector2 offset;
    public Tooltip tooltip;
    public ToolTipManager.TOOLTIP_POSITION tooltipAnchor;
}
