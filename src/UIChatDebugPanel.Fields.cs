/*
 * Holds the chat debug panel's two dropdowns, one for orb amount and one for orb colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIChatDebugPanel
{
    public Dropdown orbAmountDropdown;
    public Dropdown orbColorDropdown;
}
