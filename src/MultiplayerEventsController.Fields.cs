/*
 * Declares a static Instance field and a summaries log limit that defaults to 50.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventsController
{
    public static MultiplayerEventsController Instance;
    public int maxResultsSummariesLogLength = 50;
}
