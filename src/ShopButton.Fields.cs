/*
 * The shop's RebornButton and GFFResourcesBar references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ShopButton
{
    public RebornButton m_shopButton;

    public GFFResourcesBar m_resourceBar;
}
