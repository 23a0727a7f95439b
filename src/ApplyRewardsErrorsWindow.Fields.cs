/*
 * Declares ApplyRewardsErrorsWindow's two buttons, a reference error Text with a list of copies
 * that starts empty, and a private Action<bool> callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ApplyRewardsErrorsWindow
{
    public RebornButton claimAnyway;
    public List<Text> errorTextCopies = new List<Text>();
    public RebornButton notNow;
    public Text referenceErrorText;
}

partial class ApplyRewardsErrorsWindow
{
    private Action<bool> claimResultCallback;
}
