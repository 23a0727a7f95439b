/*
 * Public title and body Texts and yes and no RebornButtons, plus a private Action<bool> kept as
 * buyCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class YesNoWindow
{
    public Text body;
    public RebornButton noButton;
    public Text title;
    public RebornButton yesButton;
}

partial class YesNoWindow
{
    private Action<bool> buyCallback;
}
