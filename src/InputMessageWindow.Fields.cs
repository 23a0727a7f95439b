/*
 * Fields of a text input window: send and cancel buttons, the input field, a default message key,
 * and a private callback taking a bool and a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class InputMessageWindow
{
    public RebornButton cancelButton;
    public string defaultMessageLocalizationKey;
    public InputField message;
    public RebornButton sendButton;
}

partial class InputMessageWindow
{
    private Action<bool, string> callback;
}
