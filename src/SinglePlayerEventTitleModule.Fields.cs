/*
 * Holds a title text and its mission tooltip button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventTitleModule
{
    public Text m_title;

    public MissionTitleAndDescriptionTooltupButton m_tooltip;
}
