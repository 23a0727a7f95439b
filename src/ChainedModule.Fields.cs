/*
 * Declares ChainedModule's layout state: round and stage counters, stage positions, templates for
 * bars and stages, start and final arrow bars, and width values.
 */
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

    /// <summary>
    /// Created empty with each instance, so it is not null unless reassigned.
    /// </summary>
    public List<float> stagesPosition = new List<float>();

    public ChainedModuleScrollBar barTemplate;

    public ChainedModuleScrollStage checkpointTemplate;

    public ChainedModuleArrowBar finalBar;

    public List<GameObject> garbage = new List<GameObject>();

    public ChainedModuleScrollBar roundTemplate;

    public ChainedModuleScrollStage stageTemplate;

    public int START_SPACE;

    public int START_WIDTH;

    public ChainedModuleArrowBar startBar;

    /// <summary>
    /// These four static widths are shared by every instance and start at 0 by default.
    /// </summary>
    private static int BAR_WIDTH;

    private static int CHECKPOINT_WIDTH;

    private static int ROUND_BAR_WIDTH;

    private static int STAGE_WIDTH;
}
