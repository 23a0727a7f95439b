/*
 * Links a consumable tutorial stage to its Tutorial manager and gives its dialog bundle a window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class TutorialConsumableStage
{
    public Tutorial myManager;
}
partial class TutorialConsumableStage
{
    partial class DialogBundle
    {
        public GFFWindow tutorialWindow;
    }
}
