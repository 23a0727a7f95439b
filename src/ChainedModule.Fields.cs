using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChainedModule
{
    public bool calledFromMainWindow;

    public int cont;

    public int currentRound;

    public int currentStage;

    public float[] stagesPosition;
}
