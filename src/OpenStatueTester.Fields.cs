/*
 * Holds the hqLevel, rolls count and StatueSO that OpenStatueTester works with.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OpenStatueTester
{
    public int hqLevel;
    public int rolls;
    public StatueSO statue;
}
