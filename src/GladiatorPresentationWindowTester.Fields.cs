/*
 * Test settings for the presentation window: a statue, an HQ level and fighter types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorPresentationWindowTester
{
    public StatueSO fighterStatue;
    public int hqLevel;
    public List<FighterTypes> typesToInclude;
}
