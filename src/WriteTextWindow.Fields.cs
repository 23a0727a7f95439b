/*
 * Declares TextValidator, a delegate taking a string and returning a string, and public fields: a
 * CanvasGroup, a content Transform, an InputField, an ok RebornButton, a title and Text array, and
 * a float NextClick.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class WriteTextWindow
{
    public delegate string TextValidator(string _text);
}

partial class WriteTextWindow
{
    public CanvasGroup canvasGroup;
    public Transform contentParent;
    public InputField inputText;
    public float NextClick;
    public RebornButton okButton;
    public Text[] textsToModify;
    public Text title;
}
