/*
 * Holds one UICustomizationItem reference, m_item, which is public despite its m_ prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ColorSlot
{
    public UICustomizationItem m_item;
}
