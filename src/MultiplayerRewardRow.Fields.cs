using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerRewardRow
{
    private Text m_amountLabel;
    private bool m_showPlusSymbol;
}

public partial class MultiplayerRewardRow
{
    private Image m_hardCoinsIcon;
    private Image m_resourceIcon;
}
