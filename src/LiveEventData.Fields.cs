/*
 * Gives LiveEventData one public field holding MatchsFactory's nested generation data for
 * snapshots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class LiveEventData
{
    public MatchsFactory.GenerationDataForSnapshots generationDataForSnapshots;
}
