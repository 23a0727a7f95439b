/*
 * Declares a reward row's amount label, hard-coin and resource icons, and a private flag for
 * showing a plus sign.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerRewardRow
{
    [SerializeField] private Text m_amountLabel;
    private bool m_showPlusSymbol;
}

public partial class MultiplayerRewardRow
{
    [SerializeField] private Image m_hardCoinsIcon;
    [SerializeField] private Image m_resourceIcon;
}
