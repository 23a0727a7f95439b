using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class OnlineDifficulty
{
    public MatchDifficulties difficulty;
}

partial class OnlineDifficulty
{
    public RebornButton rebornButton;
    public GameObject selectedBackground;
}
