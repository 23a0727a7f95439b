/*
 * Holds the helper's arrow, its panels and text panel, one exception building, and a cached-button
 * list that starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class TutorialHelper
{
    public TutorialArrow arrow;
    public List<RebornButton> cachedBtns = new List<RebornButton>();
    public Building exception;
    public TutorialPanel[] panels;
    public TutorialPanel textPanel;
}
