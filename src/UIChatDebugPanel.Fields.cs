using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIChatDebugPanel
{
    public Dropdown orbAmountDropdown;
    public Dropdown orbColorDropdown;
}
