/*
 * Holds a hasClan flag and a static skipNextRefresh flag shared by every popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanPopup
{
    public bool hasClan;
    public static bool skipNextRefresh;
}
