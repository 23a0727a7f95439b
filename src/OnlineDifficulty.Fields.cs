/*
 * A button for one match difficulty, together with a selectedBackground object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineDifficulty
{
    public MatchDifficulties difficulty;
}

public partial class OnlineDifficulty
{
    public RebornButton rebornButton;
    public GameObject selectedBackground;
}
