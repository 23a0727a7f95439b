/*
 * Defines the two panel types, character-general and combat-text, and holds the panel's character
 * images and texts, a character index, a footer, a next button and the main text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class TutorialPanel
{
    public enum PanelTypes
    {
        CHARACTER_GENERAL,
        COMBAT_TEXT
    }
}

partial class TutorialPanel
{
    public Image[] characterImgs;
    public int characterIndex;
    public Text[] characterText;
    public GameObject footer;
    public RebornButton nextButton;
    public Text text;
}
