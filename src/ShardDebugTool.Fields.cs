/*
 * Text fields for the elo, score and season in the shard debug tool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ShardDebugTool
{
    private string m_eloStr;
    private string m_scoreStr;
    private string m_season;
}
