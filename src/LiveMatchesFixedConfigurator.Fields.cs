/*
 * Gives LiveMatchesFixedConfigurator one public GameObject reference, m_defaultTable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class LiveMatchesFixedConfigurator
{
    public GameObject m_defaultTable;
}
